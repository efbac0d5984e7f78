/*
 * Builds per-prefab preload and cull settings from the list entries and adds them to the SpawnPool
 * on the same GameObject during Awake. It also offers a static helper that despawns through that
 * pool. Because the static spawnPool is set in Awake, Despawn works only after this component has
 * awoken.
 */
using UnityEngine;
using PathologicalGames;
//名称：对象池
public class PoolController : MonoBehaviour {
    public static SpawnPool spawnPool;//特效池
    public PrefabsInfo[] list;//预设队列
    private PrefabPool prefabPool;//预设池
    public static SpawnPool uiSpawnPool//UI特效池（屏幕动画）

{
        // The pool is looked up by name on each access.
        get { return PoolManager.Pools["UIPool"]; }
    }

    /// <summary>
    /// 对象池回收对象
    /// </summary>
    public static void Despawn(Transform trans) {
        // Objects that are already inactive are returned without reaching the pool.
        if (!trans.gameObject.activeSelf)
            return;
        spawnPool.Despawn(trans);
    }

    /// <summary>
    /// 将物体回收到回收池中
    /// </summary>
    /// <param name="trans">对象池回收池</param>
    public static void Recyle(Transform trans) {
    }
    void Awake() {
        Init();
    }
    private void Init() {
        spawnPool = GetComponent<SpawnPool>();
        for(int i = 0; i < list.Length; i++) {
            Transform[] templist=list[i].prefabs;
            for(int t = 0;t < templist.Length; t++)
            {
                prefabPool = new PrefabPool(templist[t]);
                // Each prefab in an entry gets that entry's settings, so an entry with 3 prefabs
                // and count 5 preloads 5 of each.
                prefabPool.preloadAmount = list[i].count;
                prefabPool.preloadTime = list[i].preloadTime;
                // Frame and cull values are copied only when their flag is set; otherwise the
                // PrefabPool keeps its defaults.
                if (list[i].preloadTime)
                {
                    prefabPool.preloadFrames = list[i].preloadFrames;
                }


                //池子会不受限制的生成对象，直到对象上限。当创建的对象到达上限时，池子会抛出错误。这可以防止池子被一个错误的对象填满。
                prefabPool.limitInstances = list[i].limitInstances;
                prefabPool.cullDespawned = list[i].cullDespawned;
                if (list[i].cullDespawned)
                {
                    prefabPool.cullAbove = list[i].cullAbove;
                    prefabPool.cullDelay = list[i].cullDelay;
                    //这大概是一个上限一次能释放的对象的数量，因为计算的话，都是会占据一定的时间。并非一次余弦下来，所有的对象都是符合条件的那种情况
                    prefabPool.cullMaxPerPass = list[i].cullMaxPerPass;
                }
                spawnPool._perPrefabPoolOptions.Add(prefabPool);
            }
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
