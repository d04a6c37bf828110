/*
 * Singleton that owns a pool named "Fx" of effect prefabs loaded from Resources/Fx. Init builds
 * the pool once and registers each prefab with no preloading, culling despawned instances above 15
 * after a delay of 1. Despawn returns only instances the pool reports as spawned. Call Init before
 * Despawn, because pool starts null.
 */
using UnityEngine;
using PathologicalGames;

public class FxManager
{
    public SpawnPool pool;
    private static FxManager _instance = new FxManager();
    public static FxManager GetInstance()
    {
        return _instance;
    }
    public void Init()
    {
        if (pool == null)
        {
            pool = PoolManager.Pools.Create("Fx");
            pool.dontReparent = true;
            GameObject[] loadobject = Resources.LoadAll<GameObject>("Fx");
            for (int i = 0; i < loadobject.Length; i++)
            {
                AddSingleToPool(loadobject[i].transform);
            }           
        }
    }
    private void AddSingleToPool(Transform trans)
    {
        if (trans != null)
        {
            // Registers each prefab once, so a duplicate load is skipped.
            if (pool.GetPrefabPool(trans) == null)
            {
                PrefabPool pp = new PrefabPool(trans);
                pp.preloadAmount = 0;
                pp.cullDespawned = true;
                pp.cullAbove = 15;
                pp.cullDelay = 1;
                pool._perPrefabPoolOptions.Add(pp);
                pool.CreatePrefabPool(pp);
            }
        }
    }
    public void Despawn(Transform trans)
    {
        if (pool.IsSpawned(trans))
            pool.Despawn(trans);
    }
}
