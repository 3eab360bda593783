// Plain stand-in for PoolManager (PathologicalGames), not the library itself: named pools that hand out
// instances of their prefabs and take them back for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class PrefabPool
    {
        public Transform prefab;
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        private List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        // A despawned instance of the prefab, or a new one under the pool; active either way.
        public Transform Spawn(string prefabName)
        {
            Transform instance = despawned.Find(t => t.name == prefabName);
            if (instance != null)
                despawned.Remove(instance);
            else
            {
                instance = Object.Instantiate(_perPrefabPoolOptions.Find(p => p.prefab.name == prefabName).prefab);
                instance.name = prefabName;
                instance.parent = transform;
            }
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
