// Stand-in for PathologicalGames' PoolManager (the asset-store object pool): Pools["name"] holds the
// SpawnPools; Spawn clones a registered prefab by its name, Despawn deactivates an instance and keeps
// it for the next Spawn of that prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool> { }

    public class PrefabPool
    {
        public Transform prefab;
        /// <summary>
        /// These preload, limit and cull settings are kept but never read here, so nothing is made
        /// before the first Spawn. PoolManager preloads preloadAmount instances and culls despawned
        /// ones by these settings.
        /// </summary>
        public int preloadAmount = 1;
        public bool preloadTime;
        public int preloadFrames = 2;
        public bool limitInstances;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = string.Empty;
        // The prefabs offered to this pool; each is served by its name.
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> spawned = new Dictionary<Transform, PrefabPool>();

        void Awake()
        {
            if (poolName.Length == 0) poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
        }

        PrefabPool Find(string prefabName)
        {
            foreach (PrefabPool p in _perPrefabPoolOptions)
                if (p.prefab.name == prefabName) return p;
            throw new KeyNotFoundException("SpawnPool " + poolName + ": no prefab named " + prefabName);
        }

        public Transform Spawn(string prefabName) { return Spawn(prefabName, Find(prefabName).prefab.position); }

        public Transform Spawn(string prefabName, Vector3 pos)
        {
            PrefabPool pool = Find(prefabName);
            Transform inst;
            if (pool.despawned.Count > 0)
            {
                inst = pool.despawned[0];
                pool.despawned.RemoveAt(0);
                inst.position = pos;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = (Transform)Instantiate(pool.prefab, pos, pool.prefab.rotation);
                inst.parent = transform;
                inst.gameObject.SetActive(true);
            }
            spawned[inst] = pool;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pool;
            if (!spawned.TryGetValue(instance, out pool)) return;
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            pool.despawned.Add(instance);
        }
    }
}
