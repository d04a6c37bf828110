// Stand-in for PoolManager (PathologicalGames object pooling): a small working pool; spawn reuses a despawned instance, else instantiates
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Each prefab gets a PrefabPool of spawned and despawned lists; Spawn moves an instance from
    /// despawned to spawned and Despawn moves it back, deactivated.
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        // A pool lives on its own object, named after the pool.
        public SpawnPool Create(string poolName)
        {
            // The new pool is not added to PoolManager.Pools, unlike the library, where each pool
            // registers itself there and can be looked up by name.
            return new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
        }
    }

    public class PrefabPool
    {
        internal readonly Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
        public int preloadAmount;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        // Where true, instances stay where the game puts them instead of under the pool's object.
        public bool dontReparent;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        bool keep;

        public bool dontDestroyOnLoad
        {
            get { return keep; }
            set { keep = value; if (value) DontDestroyOnLoad(gameObject); }
        }

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (PrefabPool pp in prefabPools) if (pp.prefab == prefab) return pp;
            return null;
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = Make(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        // A name no prefab was registered under loads the prefab of that name from Resources.
        public Transform Spawn(string prefabName)
        {
            foreach (PrefabPool pp in prefabPools) if (pp.prefab != null && pp.prefab.name == prefabName) return Spawn(pp);
            return Spawn(Resources.Load<Transform>(prefabName));
        }

        public Transform Spawn(Transform prefab)
        {
            PrefabPool pp = GetPrefabPool(prefab);
            if (pp == null) CreatePrefabPool(pp = new PrefabPool(prefab));
            return Spawn(pp);
        }

        Transform Spawn(PrefabPool pp)
        {
            Transform inst = null;
            while (inst == null && pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            if (inst == null) inst = Make(pp);
            else inst.gameObject.SetActive(true);
            pp.spawned.Add(inst);
            return inst;
        }

        Transform Make(PrefabPool pp)
        {
            Transform inst = Instantiate(pp.prefab);
            if (!dontReparent) inst.parent = transform;
            return inst;
        }

        public bool IsSpawned(Transform instance)
        {
            if (instance == null) return false;
            foreach (PrefabPool pp in prefabPools) if (pp.spawned.Contains(instance)) return true;
            return false;
        }

        // Despawned instances beyond cullAbove are destroyed after cullDelay seconds where the pool culls.
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (!pp.spawned.Remove(instance)) continue;
                instance.gameObject.SetActive(false);
                if (!dontReparent) instance.parent = transform;
                pp.despawned.Add(instance);
                if (pp.cullDespawned && pp.despawned.Count > pp.cullAbove)
                {
                    Destroy(pp.despawned[0].gameObject, pp.cullDelay);
                    pp.despawned.RemoveAt(0);
                }
                return;
            }
            Debug.LogError("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
        }
    }
}
