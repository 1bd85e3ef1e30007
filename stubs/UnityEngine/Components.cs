/*
 * Stand-in for the Unity components the game holds: Canvas, CanvasGroup, Camera, Animator,
 * ParticleSystem, Renderer with its Material, SpriteRenderer, Sprite, and the UI package's Graphic,
 * Image, Button and UnityEvent. Nothing is drawn; each keeps the values the game sets. Only the
 * members the game calls, and the persistent listeners a scene would wire.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Camera : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object { }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    /// <summary>Only persistent listeners, the ones a scene wires: a public method without arguments on a target object.</summary>
    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) =>
            calls.Add(new PersistentCall { target = target, methodName = methodName });

        public int GetPersistentEventCount() => calls.Count;

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes)?.Invoke(call.target, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Sizes the image to its sprite; sprites here have no pixels, so nothing changes.</summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
