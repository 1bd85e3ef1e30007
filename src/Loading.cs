/*
 * Holds the loading screen's bar, label, canvas groups and three particle systems, and publishes
 * itself through a static instance. Awake hides the particles by zeroing their tint alpha. Start
 * hides both canvas groups, shows a localized label, brings the game cursor to the front and
 * closes open modals. LoadingScreen then animates all of these fields.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;
using DarkTonic.MasterAudio;

public class Loading : MonoBehaviour
{
    public TextMeshProUGUI label;
    public string LoadingText;
    public Image FillBar;
    public CanvasGroup CanvasGroup;
    public CanvasGroup CanvasGroupFront;
    public Image Black;
    public ParticleSystem ParticleSystem;
    public Renderer ParticleSystemRenderer;
    public ParticleSystem ParticleSystem2;
    public Renderer ParticleSystemRenderer2;
    public ParticleSystem ParticleHalo;
    public Renderer ParticleHaloRenderer;
    public static Loading instance;
    void Awake()
    {                        
        instance = this;
        // Tints start fully transparent; LoadingScreen.Update raises them in step with the canvas
        // alpha.
        ParticleSystemRenderer.material.SetColor("_TintColor", new Color(1, 1, 1, 0));
        ParticleSystemRenderer2.material.SetColor("_TintColor", new Color(1, 1, 1, 0));
        ParticleHaloRenderer.material.SetColor("_TintColor", new Color(1, 1, 1, 0));

    }
    void Start()
    {
        CanvasGroup.alpha = 0;
        CanvasGroupFront.alpha = 0;
        LoadingText =I2.Loc.LocalizationManager.GetTranslation("loading");
                      
        // A translation of "Loading" becomes "Loading...", while one that already contains "..."
        // is left as is.
        label.text =LoadingText.Contains("...")?LoadingText:LoadingText+"...";
        if (Main.main.GameCursor)
        {
            Main.main.GameCursor.transform.SetAsLastSibling();
        }
        Dialogs.CloseModals();
    }
}
