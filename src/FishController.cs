/*
 * Keeps a registry of live fish keyed by server ID, spawns them from network trace messages and
 * scene-switch messages, and moves them with DOTween. Normal spawns go from AddFish to a coroutine
 * that builds a path in a 1366×768 reference space with MathfAide, maps it into world space and
 * hands it to Fish.Move. The scene-switch builders instead tween each fish between points taken
 * from SceneTraces, and buildTrace blocks normal spawns while such a trace plays. The list
 * dictionary is the shared state: InsFish adds to it, ReMoveFish and DestroyAllFish empty it, and
 * pause, resume and query methods read it. Lock-on targeting sorts fish by kind and keeps locklist
 * and lockIndex in step with the current Player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FishController : MonoBehaviour {

    const float SPEEDRATIO = 2.8f;
    /// <summary>
    /// Seconds per path point; every duration here is a point count times this value, so 300 points
    /// take 9.9 s.
    /// </summary>
    const float TRACEPOINTSPEED = 0.033f;

    /// <summary>
    /// True while a scene-switch trace plays, and AddFish drops incoming fish while it is set.
    /// BulidSceneTrace_1 sets it, and the completion callback of whichever scene fish finishes
    /// first clears it.
    /// </summary>
    public bool buildTrace = false;

    /// <summary>
    /// Scratch values written for each fish in AddFishCoroutine; they carry no meaning between
    /// fish.
    /// </summary>
    private float fishTimes;
    private float fishSpeed;
    /// <summary>
    /// Position of the current target within locklist.
    /// </summary>
    private int lockIndex = 0;
    /// <summary>
    /// Fish by ID; a repeated ID replaces the earlier entry rather than adding a second one.
    /// </summary>
    public Dictionary<int, Fish> list = new Dictionary<int, Fish>();
    SceneTraces sceneTrace = new SceneTraces();
    /// <summary>
    /// Shared buffer that MathfAide fills by ref and ConvertPoints rewrites in place. It is reused
    /// for every fish, so Move is given a ToArray copy.
    /// </summary>
    List<Vector3> path = new List<Vector3>();
    /// <summary>
    /// The same List instance is handed to player.lockedFishlist, so removals made by
    /// SwitchLockFish are seen through the player too.
    /// </summary>
    List<Fish> locklist = new List<Fish>();

    public FishState fishState = FishState.Normal;

    /// <summary>
    /// Returns without spawning when the config is missing, when normal play is off, or while a
    /// scene trace is being built.
    /// </summary>
    public void AddFish(cyteLix.Net.protcol.MSG_GR_R_FishTrace trace)
    {
        if (FishGameController.gameConfig == null)
        {
            Debug.LogWarning("缺少游戏配置文件");
            return;
        }

        if (!FishGameController.Instance.normalPlay || buildTrace)
            return;

        StartCoroutine(AddFishCoroutine(trace));
    }

    /// <summary>
    /// Spawns one fish per iteration and yields after each, so a large batch is spread across
    /// frames instead of landing in one.
    /// </summary>
    private IEnumerator AddFishCoroutine(cyteLix.Net.protcol.MSG_GR_R_FishTrace trace)
    {
        for (int i = 0; i < trace.list.Count; i++)
        {

            var cfg = trace.list[i];
            int id = cfg.fishID;
            Fish fish = InsFish(id, trace.list[i].fishKind);

            // The speed table is indexed by the numeric fish kind.
            fishSpeed = FishGameController.gameConfig.fish_speed[(int)trace.list[i].fishKind];



            // The Bezier branch times the fish from path.Count, while the linear branch uses the
            // count returned by BulidLinear; 150 points gives 150 × 0.033 = 4.95 s.
            if (trace.list[i].traceType == TraceType.Bezire)
            {
                MathfAide.BuildBezier(trace.list[i].points, trace.list[i].count, fishSpeed, ref path);
                fishTimes = path.Count * TRACEPOINTSPEED;
            }
            else
            {
                int pointCount = MathfAide.BulidLinear(trace.list[i].points, trace.list[i].count, fishSpeed, ref path);
                fishTimes = pointCount * TRACEPOINTSPEED;
            }

            // Only fish of kind 21 get DisPlayMul called on their LKFish component.
            if (fish.kind == FishKind.FISHKIND_21)
            {
                fish.transform.GetComponent<LKFish>().DisPlayMul();
            }

            // Must run after the path is built and before Move, because Move receives the
            // converted world-space points.
            ConvertPoints();
            fish.Move(path.ToArray(), fishTimes);

            // A fish spawned while the group is paused is paused at once, so it does not swim
            // while the others stand still.
            switch (fishState)
            {
                case FishState.Normal:
                    break;
                case FishState.Pause:
                    fish.PauseMove();
                    break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Maps points from the 1366×768 reference space, where y grows downward, to screen pixels with
    /// y upward, then to world space. On a 1920×1080 screen, (683, 168) becomes x = 960 and y =
    /// (768 − 168) × 1080/768 = 843.75. Each point's own z is used as the camera distance before z
    /// is set to 0.
    /// </summary>
    private void ConvertPoints()
    {
        Vector3 temp = Vector3.zero;
        for (int i = 0; i < path.Count; i++)
        {
            temp = path[i];
            temp.x *= Screen.width / 1366f;
            temp.y = (768f - temp.y) * (Screen.height / 768f);
            temp = Camera.main.ScreenToWorldPoint(temp);
            temp.z = 0;
            path[i] = temp;
        }
    }

    /// <summary>
    /// Overwrites any fish already stored under the ID, so the older fish is no longer tracked
    /// here.
    /// </summary>
    public void AddFishToDic(int id, Fish fish)
    {
        if (list.ContainsKey(id))
        {
            list[id] = fish;
            return;
        }
        list.Add(id, fish);
    }

    public void Clearlist()
    {
        list.Clear();
    }

    /// <summary>
    /// Only forgets the ID; the fish object itself is not finished or despawned here.
    /// </summary>
    public void ReMoveFish(int id)
    {
        if (list.Count == 0)
            return;

        if (list.ContainsKey(id))
        {
            list.Remove(id);
        }
    }

    /// <summary>
    /// Loops over a snapshot of the keys, so the live key collection is not being enumerated while
    /// each fish is paused.
    /// </summary>
    public void PauseMove()
    {
        fishState = FishState.Pause;
        int[] ids = new int[list.Keys.Count];
        list.Keys.CopyTo(ids, 0);
        for (int i = 0; i < ids.Length; i++)
        {
            list[ids[i]].PauseMove();
        }
        // Pausing resumes on its own 10 seconds after the last pause; MoveAgain does nothing if the
        // state was already set back to Normal.
        CancelInvoke("MoveAgain");
        Invoke("MoveAgain", 10);
    }

    /// <summary>
    /// Reached by the timer set in PauseMove or by a direct call, and resumes every registered
    /// fish.
    /// </summary>
    public void MoveAgain()
    {
        if (fishState != FishState.Pause)
        {
            return;
        }

        fishState = FishState.Normal;
        int[] ids = new int[list.Keys.Count];
        list.Keys.CopyTo(ids, 0);
        for (int i = 0; i < ids.Length; i++)
        {
            list[ids[i]].MoveAgain();
        }
    }

    /// <summary>
    /// Every fish is finished first and the dictionary is cleared only after the loop, so each
    /// lookup by ID still succeeds.
    /// </summary>
    public void DestroyAllFish()
    {
        int[] ids = new int[list.Keys.Count];
        list.Keys.CopyTo(ids, 0);
        for (int i = 0; i < ids.Length; i++)
        {
            list[ids[i]].MoveFinished();
        }
        list.Clear();
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public Fish GetFish(int id)
    {
        if (list.ContainsKey(id))
            return list[id];
        return null;
    }

    /// <summary>
    /// Rebuilds locklist from on-screen fish of kind 15 or higher in ascending kind order, resets
    /// lockIndex to 0, and locks the first entry. When none qualify, the player still receives the
    /// empty list and the method returns null.
    /// </summary>
    public Fish GetLockFish(Player player)
    {
        Fish[] items = SortlistByFishKind();

        locklist.Clear();
        lockIndex = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].kind >= FishKind.FISHKIND_15 && items[i].inScreen)
            {
                locklist.Add(items[i]);
            }
        }

        player.lockedFishlist = locklist;
        player.lickedIndex = lockIndex;

        if (locklist.Count == 0)
            return null;

        locklist[lockIndex].islocked = true;
        return locklist[lockIndex];
    }

    /// <summary>
    /// Picks the first on-screen fish, in ascending kind order, whose kind is strictly higher than
    /// last's. With last at kind 20 and on-screen kinds 15, 22 and 25, it picks 22. A null last, a
    /// last of kind 39, or no match falls back to the full rebuild. A direct match leaves locklist
    /// and lockIndex unchanged.
    /// </summary>
    public Fish GetLockFish(Player player, ref Fish last)
    {
        if (last == null || last.kind == FishKind.FISHKIND_39)
        {
            return GetLockFish(player);
        }

        Fish[] items = SortlistByFishKind();

        Fish newFish = null;
        for (int i = 0; i < items.Length; i++)
        {
            // Unity's bool conversion on Fish keeps the first match, and later candidates are
            // skipped.
            if (newFish)
                continue;

            if (items[i].kind > last.kind && items[i].inScreen)
            {
                newFish = items[i];
            }
        }
        return newFish ? newFish : GetLockFish(player);
    }

    /// <summary>
    /// An empty list triggers a full rebuild for the current player instead of switching.
    /// </summary>
    public Fish SwitchLockFish()
    {
        if (locklist.Count == 0)
            return GetLockFish(PlayerController.currentPlayer);

        // The index moves forward one step; past the last entry it wraps to 0.
        lockIndex = lockIndex + 1 >= locklist.Count ? 0 : lockIndex + 1;

        // Walks forward, dropping entries that are off screen or already the player's lock. After
        // RemoveAt the same index holds the next entry. Reaching the end does not wrap a second
        // time.
        while (lockIndex < locklist.Count)
        {
            if (locklist[lockIndex].inScreen && locklist[lockIndex] != PlayerController.currentPlayer.lockFish_c)
                return locklist[lockIndex];

            locklist.RemoveAt(lockIndex);
        }

        // Once the walk runs out, the player keeps the current lock if it is still on screen;
        // otherwise the result is null.
        return PlayerController.currentPlayer.lockFish_c && PlayerController.currentPlayer.lockFish_c.inScreen ? PlayerController.currentPlayer.lockFish_c : null;
    }
    #region 创建鱼

    /// <summary> 创建新的鱼
    /// 
    /// </summary>
    public Fish InsFish(int id, FishKind kind)
    {
        // The pool prefab name is "fish" plus the kind value plus one, so kind value 0 spawns
        // "fish1". The new fish is registered under its ID at once.
        Fish fish = PoolController.spawnPool.Spawn("fish" + ((int)kind + 1)).GetComponent<Fish>();
        fish.kind = kind;
        fish.ID = id;
        AddFishToDic(id, fish);
        return fish;
    }

    /// <summary> 鱼排序
    /// 
    /// </summary>
    public Fish[] SortlistByFishKind()
    {
        // Bubble sort by ascending kind, repeating passes until one makes no swap. It swaps only
        // on a strictly greater kind, so fish of equal kind keep their dictionary enumeration
        // order.
        Fish[] items = new Fish[list.Values.Count];
        list.Values.CopyTo(items, 0);

        bool change = true;
        do
        {
            change = false;
            Fish fi;
            for (int i = 0; i < items.Length - 1; i++)
            {
                if ((int)items[i].kind > (int)items[i + 1].kind)
                {
                    fi = items[i];
                    items[i] = items[i + 1];
                    items[i + 1] = fi;
                    change = true;
                }
            }
        } while (change);
        return items;
    }

    #endregion

    #region 获取鱼
    /// <summary>
    /// 获取所有鱼的ID
    /// </summary>
    public int[] GetAllFish()
    {
        // Returns a copy of the IDs, so callers can change the dictionary while walking the
        // result.
        int[] ids = new int[list.Keys.Count];
        list.Keys.CopyTo(ids, 0);
        return ids;
    }
    /// <summary>
    /// 获取鱼当前矩形范围内的鱼ID
    /// </summary>

    public int[] GetRectFish(Fish fish)
    {
        // Uses a screen-space box centred on the given fish, excluding the fish itself. Both
        // half-extents are scaled by ScreenHRatio, so a bomb_rang_width of 200 with a ratio of 1.5
        // reaches 300 px to each side.
        List<int> rangeFish = new List<int>();
        Vector3 srcFishPos = Camera.main.WorldToScreenPoint(fish.transform.position);
        Vector3 otherPos = Vector3.zero;
        foreach (var item in list.Keys)
        {
            if (fish.ID == item)
                continue;

            otherPos = Camera.main.WorldToScreenPoint(list[item].transform.position);
            if (Mathf.Abs(otherPos.x - srcFishPos.x) <= FishGameController.gameConfig.bomb_rang_width * FishGameController.ScreenHRatio &&
                Mathf.Abs(otherPos.y - srcFishPos.y) <= FishGameController.gameConfig.bomb_rang_height * FishGameController.ScreenHRatio)
            {
                rangeFish.Add(item);
            }
        }
        return rangeFish.ToArray();
    }
    /// <summary>
    /// 获取屏幕内的鱼
    /// </summary>

    public int[] GetScreenFish(Fish fish)
    {
        // The screen bounds are inclusive at both edges, and the given fish is left out.
        List<int> rangeFish = new List<int>();
        Vector3 otherPos = Vector3.zero;
        foreach (var item in list.Keys)
        {
            if (fish.ID == item)
                continue;

            otherPos = Camera.main.WorldToScreenPoint(list[item].transform.position);
            if (otherPos.x >= 0 &&
                otherPos.x <= Screen.width &&
                otherPos.y >= 0 &&
                otherPos.y <= Screen.height)
            {
                rangeFish.Add(item);
            }
        }
        return rangeFish.ToArray();
    }

    /// <summary>
    /// 获取 相同类型的鱼
    /// </summary>
    public int[] GetSameKindFish(Fish fish)
    {
        // Compares by kind only and excludes the given fish's own ID.
        List<int> sameFish = new List<int>();
        foreach (var item in list.Keys)
        {
            if (item == fish.ID)
            {
                continue;
            }

            if (list[item].kind == fish.kind)
            {
                sameFish.Add(item);
            }
        }
        return sameFish.ToArray();
    }
    #endregion

    #region 建立切换场景轨迹
    /// <summary>
    /// 创建左右各自游一遍的轨迹
    /// </summary>
    public void BulidSceneTrace_1(cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene)
    {
        // Fish i takes the ID and kind at index i of the scene message, so those arrays must be at
        // least as long as the trace set. An empty trace ends the whole method, leaving later fish
        // unspawned.
        buildTrace = true;
        sceneTrace.BuildSceneKind1Trace();
        for (int i = 0; i < sceneTrace.scene_kind_1_trace.Length; i++)
        {
            Fish fish = InsFish(scene.fishID[i], scene.fishKinds[i]);

            // ScreenPointToWorld converts first and negates y afterward, unlike ConvertPoints,
            // which flips y before converting.
            Vector3 start_pos = ScreenPointToWorld(sceneTrace.scene_kind_1_trace[i][0]);
            start_pos.z = 0;
            fish.transform.position = start_pos;
            if (sceneTrace.scene_kind_1_trace[i].Count <= 0)
            {
                return;
            }
            Vector3 end_pos = ScreenPointToWorld(sceneTrace.scene_kind_1_trace[i][sceneTrace.scene_kind_1_trace[i].Count - 1]);
            end_pos.z = 0;
            Vector3[] path = new Vector3[] { start_pos, end_pos };
            // Only the first and last trace points are used, so the fish moves in a straight line.
            // Its duration comes from scene_kind_1_trace_count, not from the list length, and the
            // fish faces along its path with Vector3.left as its forward.
            fish.moveTweener = fish.transform.DOPath(path, sceneTrace.scene_kind_1_trace_count[i] * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.left).OnComplete(() =>
            {
                buildTrace = false;
                fish.MoveFinished();
            });

            //最后一条鱼的场景排序层级加1  使他在最上层
            if (i == sceneTrace.scene_kind_1_trace.Length - 1)
            {
                fish.Render.sortingOrder += 1;
            }
        }
    }
    /// <summary>
    /// 创建螃蟹轨迹
    /// </summary>
    public void BulidSceneTrace_2(cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene)
    {
        // Fish with an index below the length of the stop-index array are small fish: they stop
        // partway and then continue. The rest are big fish, which wait and then cross in one
        // tween.
        sceneTrace.BuildSceneKind2Trace();
        for (int i = 0; i < sceneTrace.scene_kind_2_trace.Length; i++)
        {
            Fish fish = InsFish(scene.fishID[i], scene.fishKinds[i]);

            Vector3 start_pos = ScreenPointToWorld(sceneTrace.scene_kind_2_trace[i][0]);
            start_pos.z = 0;
            fish.transform.position = start_pos;
            if (sceneTrace.scene_kind_2_trace[i].Count <= 0)
            {
                return;
            }
            Vector3 end_pos = ScreenPointToWorld(sceneTrace.scene_kind_2_trace[i][sceneTrace.scene_kind_2_trace[i].Count - 1]);
            end_pos.z = 0;
            Vector3[] path = new Vector3[] { start_pos, end_pos };
            Vector3 smal_stop_pos = Vector3.zero;
            //小鱼
            if (i < (sceneTrace.scene_kind_2_small_fish_stop_index_.Length))
            {
                // The stop point is the trace point at the stop index, and the time to reach it is
                // that index times TRACEPOINTSPEED, so index 100 takes 3.3 s.
                smal_stop_pos = ScreenPointToWorld(sceneTrace.scene_kind_2_trace[i][sceneTrace.scene_kind_2_small_fish_stop_index_[i]]);
                fish.moveTweener = fish.transform.DOMove(smal_stop_pos, sceneTrace.scene_kind_2_small_fish_stop_index_[i] * TRACEPOINTSPEED).SetEase(Ease.Linear);
                // Small fish are turned to face straight up or down: −90 when the world start lies
                // above the end, 90 otherwise.
                Vector3 rotate_zvalue = fish.transform.localEulerAngles;
                rotate_zvalue.y = 0;
                rotate_zvalue.z = start_pos.y > end_pos.y ? -90 : 90;
                fish.transform.localEulerAngles = rotate_zvalue;
                int stop_count = sceneTrace.scene_kind_2_small_fish_stop_count_;
                // The second leg covers the remaining points after a pause of stop_count points. A
                // 300-point trace stopped at index 100 runs 200 × 0.033 = 6.6 s after the pause.
                int again_count = sceneTrace.scene_kind_2_trace[i].Count - sceneTrace.scene_kind_2_small_fish_stop_index_[i];
                // The callback replaces moveTweener, so anything holding the tweener afterward
                // acts on the current leg.
                fish.moveTweener.OnComplete(() =>
                {
                    fish.moveTweener = fish.transform.DOMove(end_pos, again_count * TRACEPOINTSPEED).SetDelay(stop_count * TRACEPOINTSPEED).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        buildTrace = false;
                        fish.MoveFinished();
                    });
                });
            }
            //大鱼
            else
            {
                // Big fish start only after the shared big-fish delay and then run the full trace
                // length.
                fish.moveTweener = fish.transform.DOPath(path, sceneTrace.scene_kind_2_trace[i].Count * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.left).OnComplete(() =>
                {
                    buildTrace = false;
                    fish.MoveFinished();
                }).SetDelay(sceneTrace.scene_kind_2_big_fish_stop_count_ * TRACEPOINTSPEED);
            }
        }
    }
    /// <summary>
    /// 建立蝙蝠鱼轨迹
    /// </summary>
    public void BulidSceneTrace_3(cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene)
    {
        // Same straight-line pattern as scene 1, except that the last two fish are drawn above the
        // rest.
        sceneTrace.BuildSceneKind3Trace();
        for (int i = 0; i < sceneTrace.scene_kind_3_trace.Length; i++)
        {
            Fish fish = InsFish(scene.fishID[i], scene.fishKinds[i]);

            Vector3 start_pos = ScreenPointToWorld(sceneTrace.scene_kind_3_trace[i][0]);
            start_pos.z = 0;
            fish.transform.position = start_pos;
            if (sceneTrace.scene_kind_3_trace[i].Count <= 0)
            {
                return;
            }
            Vector3 end_pos = ScreenPointToWorld(sceneTrace.scene_kind_3_trace[i][sceneTrace.scene_kind_3_trace[i].Count - 1]);
            end_pos.z = 0;
            Vector3[] path = new Vector3[] { start_pos, end_pos };
            fish.moveTweener = fish.transform.DOPath(path, sceneTrace.scene_kind_3_trace_count[i] * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.left).OnComplete(() =>
            {
                buildTrace = false;
                fish.MoveFinished();
            });

            //最后两条鱼的场景排序层级加1  使他在最上层
            if (i == sceneTrace.scene_kind_3_trace.Length - 2 || i == sceneTrace.scene_kind_3_trace.Length - 1)
            {
                fish.Render.sortingOrder += 1;
            }
        }
    }

    /// <summary>
    /// 建立炸弹鱼轨迹
    /// </summary>
    public void BulidSceneTrace_4(cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene)
    {
        // Same straight-line pattern as scene 1, with no change to drawing order.
        sceneTrace.BuildSceneKind4Trace();
        for (int i = 0; i < sceneTrace.scene_kind_4_trace.Length; i++)
        {
            Fish fish = InsFish(scene.fishID[i], scene.fishKinds[i]);

            Vector3 start_pos = ScreenPointToWorld(sceneTrace.scene_kind_4_trace[i][0]);
            start_pos.z = 0;
            fish.transform.position = start_pos;
            if (sceneTrace.scene_kind_4_trace[i].Count <= 0)
            {
                return;
            }
            Vector3 end_pos = ScreenPointToWorld(sceneTrace.scene_kind_4_trace[i][sceneTrace.scene_kind_4_trace[i].Count - 1]);
            end_pos.z = 0;
            Vector3[] path = new Vector3[] { start_pos, end_pos };
            fish.moveTweener = fish.transform.DOPath(path, sceneTrace.scene_kind_4_trace_count[i] * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.left).OnComplete(() =>
            {
                buildTrace = false;
                fish.MoveFinished();
            });
        }
    }

    /// <summary>
    /// Splits each trace into a leading shape-change section and a remaining movement section. The
    /// length of the leading section comes from an entry in changeFishCountList chosen by the
    /// fish's index.
    /// </summary>
    public void BulidSceneTrace_5(cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene)
    {
        float leftAngle = 0;
        float rightAngle = 0;
        float[] changeFishCountList; //改形轨迹前多少个点为转动轨迹
        int tempIndex = 0;
        // Fills the two turn angles, in radians, and the per-group lengths of the shape-change
        // sections.
        sceneTrace.BuildSceneKind5Trace(ref leftAngle, ref rightAngle, out changeFishCountList);

        for (int i = 0; i < sceneTrace.scene_kind_5_trace.Length; i++)
        {
            Fish fish = InsFish(scene.fishID[i], scene.fishKinds[i]);

            Vector3 start_pos = ScreenPointToWorld(sceneTrace.scene_kind_5_trace[i][0]);
            start_pos.z = 0;
            fish.transform.position = start_pos;
            if (sceneTrace.scene_kind_5_trace[i].Count <= 0)
            {
                return;
            }

            // Index groups map as 0–39→0, 40–79→1, 80–119→2, 120–159→3, 160–183→4, 184–207→5,
            // 208–220→6, 221–233→7, 234→8, and 235 and above→9, so changeFishCountList must have
            // at least 10 entries.
            if (i < 40)
            {
                tempIndex = 0;
            }
            else if (i < 80)
            {
                tempIndex = 1;
            }
            else if (i < 120)
            {
                tempIndex = 2;
            }
            else if (i < 160)
            {
                tempIndex = 3;
            }
            else if (i < 184)
            {
                tempIndex = 4;
            }
            else if (i < 208)
            {
                tempIndex = 5;
            }
            else if (i < 221)
            {
                tempIndex = 6;
            }
            else if (i < 234)
            {
                tempIndex = 7;
            }
            else if (i < 235)
            {
                tempIndex = 8;
            }
            else
            {
                tempIndex = 9;
            }

            // Converts the SceneTraces list in place, so after this call the stored trace holds
            // world points.
            Vector3[] paths = ScreenPointsToWorld(sceneTrace.scene_kind_5_trace[i]);
            //改形轨迹
            Vector3[] changeFishPath = new Vector3[(int)changeFishCountList[tempIndex]];
            //后续移动轨迹
            Vector3[] movePath = new Vector3[paths.Length - changeFishPath.Length];
            // With 120 points and a count of 40, the first 40 points form the shape-change path
            // and the other 80 form movePath.
            System.Array.Copy(paths, 0, changeFishPath, 0, changeFishPath.Length);
            System.Array.Copy(paths, changeFishPath.Length, movePath, 0, movePath.Length);

            //倒数第二条鱼左转半个圆弧再让形成前往方块鱼
            if (i == sceneTrace.scene_kind_5_trace.Length - 2)
            {
                // Instead of following the shape-change points, this fish rotates in place by
                // −leftAngle, converted to degrees and added to its local rotation, over the
                // shape-change time. It then follows movePath.
                fish.moveTweener = fish.transform.DORotate(new Vector3(0, 0, -leftAngle * Mathf.Rad2Deg), changeFishPath.Length * TRACEPOINTSPEED, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                {
                    fish.moveTweener = fish.transform.DOPath(movePath, movePath.Length * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0f, Vector3.left).OnComplete(() =>
                    {
                        buildTrace = false;
                        fish.MoveFinished();
                    });
                });
                // Raised so it draws above the surrounding fish.
                fish.Render.sortingOrder += 1;
            }
            //最后一条鱼 右转半个圆弧再让形成前往方块鱼
            else if (i == sceneTrace.scene_kind_5_trace.Length - 1)
            {
                fish.moveTweener = fish.transform.DORotate(new Vector3(0, 0, -rightAngle * Mathf.Rad2Deg), changeFishPath.Length * TRACEPOINTSPEED, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                {
                    fish.moveTweener = fish.transform.DOPath(movePath, movePath.Length * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0f, Vector3.left).OnComplete(() =>
                    {
                        buildTrace = false;
                        fish.MoveFinished();
                    });
                });
                fish.Render.sortingOrder += 1;
            }
            else
            {
                // Every other fish follows the shape-change points and then movePath, each leg
                // timed by its own point count.
                fish.moveTweener = fish.transform.DOPath(changeFishPath, changeFishPath.Length * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.0f, Vector3.left).OnComplete(() =>
                {
                    fish.moveTweener = fish.transform.DOPath(movePath, movePath.Length * TRACEPOINTSPEED).SetEase(Ease.Linear).SetLookAt(0.0f, Vector3.left).OnComplete(() =>
                    {
                        buildTrace = false;
                        fish.MoveFinished();
                    });
                });
            }
        }
    }

    /// <summary>
    /// Overwrites the elements of the list it is given, then returns an array copy of the result.
    /// </summary>
    private Vector3[] ScreenPointsToWorld(List<Vector3> points)
    {
        for (int i = 0; i < points.Count; i++)
        {
            points[i] = ScreenPointToWorld(points[i]);
        }
        return points.ToArray();
    }

    /// <summary>
    /// The point's z is the camera distance used for the conversion. Afterward z is zeroed and y is
    /// negated in world space.
    /// </summary>
    private Vector3 ScreenPointToWorld(Vector3 point)
    {
        point = Camera.main.ScreenToWorldPoint(point);
        point.z = 0;
        point.y = -point.y;
        return point;
    }
    #endregion
}
