/*
 * Stand-in for Pool Manager (PathologicalGames): named pools that spawn copies of their prefabs
 * and take them back for reuse. Only the members the game calls, and the prefab list a scene fills.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            despawned.RemoveAll(t => t == null);
            var instance = despawned.Find(t => t.name == prefabName);
            if (instance != null) despawned.Remove(instance);
            else instance = Object.Instantiate(prefabs[prefabName]);
            instance.name = prefabName;
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }
    }
}
