/*
 * Assembles the object tree of the fish game scene out of Build's helpers, so tests can drive the
 * game's scripts against it. Both roots are made without a parent, which Build leaves inactive, so
 * no script on them wakes while the constructor wires fields, adds children and hides panels. The
 * prefabs go under a separate assets root kept across scene loads, and the pools hold them, but
 * the game's root only comes alive when Load activates it and lets a frame pass. Hud and Sub then
 * look up children by their paths under the game panel and the sub panel.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace GameTests
{
    /// <summary>
    /// SceneFishGame's objects: the cameras, the controllers, the pools with their prefabs (seats,
    /// bullets, nets, fish, effects), the walls, the background, the sounds and the NGUI root with
    /// the HUD, the sub panels and the sign templates.
    /// </summary>
    class FishScene
    {
        /// <summary>
        /// root holds the scene itself; assets holds the pool prefabs and templates.
        /// </summary>
        public GameObject root, assets;
        public FishGameController controller;
        public UIManager ui;
        public Transform uiRoot, hud, sub;
        public AudioManager audio;
        public FishSceneHandler background;
        /// <summary>
        /// Keyed by "left", "right", "top" and "bottom".
        /// </summary>
        public readonly Dictionary<string, Collider2D> walls = new Dictionary<string, Collider2D>();

        public FishScene()
        {
            assets = Build.Node(null, "FishAssets");
            // Keeps the prefabs alive if a test loads another scene.
            Object.DontDestroyOnLoad(assets);
            root = Build.Node(null, "SceneFishGame");
            Transform r = root.transform;

            GameObject main = Build.Node(r, "Main Camera");
            // The tag lets Camera.main find this camera; at z -10 it faces the z = 0 plane.
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            main.transform.position = new Vector3(0, 0, -10);

            Build.Add<GameBase>(r, "GameBase");
            controller = Build.Add<FishGameController>(r, "FishGame");
            // The player and fish controllers share the object with the game controller.
            PlayerController players = controller.gameObject.AddComponent<PlayerController>();
            controller.gameObject.AddComponent<FishController>();
            players.sceneCamera = main.transform;

            // The NGUI root: its camera shows 768 pixels as two units.
            uiRoot = Build.Add<UIRoot>(r, "UI Root").transform;
            uiRoot.position = new Vector3(100, 0, 0);
            Camera uiCamera = Build.Add<Camera>(uiRoot, "Camera");
            uiCamera.orthographicSize = 1;
            // Build.Node makes MainPanel on the way, and later paths under it reuse that node.
            hud = Build.Node(uiRoot, "MainPanel/GamePanel").transform;
            Build.Node(uiRoot, "MainPanel/Loading");
            for (int i = 0; i < 8; i++)
            {
                Transform score = Build.Node(hud, "Seats/" + i + "/score").transform;
                Build.Add<UILabel>(score, "value");
                Build.Node(score, "bottom");
                for (int j = 1; j <= 4; j++)
                {
                    Build.Add<Jetton>(score, "jetton_" + j);
                    // Node finds the jetton made one line above, so the label goes under that
                    // jetton instead of a new object.
                    Build.Add<UILabel>(score, "jetton_" + j + "/bg/value");
                }
                Build.Add<UILabel>(hud, "Seats/" + i + "/expend");
            }
            foreach (string n in new[] { "UserInfo/name", "UserInfo/coin" }) Build.Add<UILabel>(hud, n);
            foreach (string n in new[] { "PosFlag", "Buy/Once", "Buy/All", "Quit", "Lock/on", "Auto/on", "Menu/point", "Menu/MenuList/Task/point", "Menu/MenuList/Set", "Menu/MenuList/Help" })
                Build.Node(hud, n);
            UIWidget toolsBar = Build.Add<UIWidget>(uiRoot, "MainPanel/ToolsBar");
            toolsBar.transform.localPosition = new Vector3(0, -1, 0);
            // The marker named "top" sits 0.2 units above the tools bar.
            Build.Node(toolsBar.transform, "top").transform.localPosition = new Vector3(0, 0.2f, 0);
            players.toolsBar = toolsBar;

            sub = Build.Node(uiRoot, "SubPanel").transform;
            Build.Add<UILabel>(sub, "MessageBox/Message/Box/value");
            Build.Node(sub, "MessageBox/Message/Box/confirm");
            Build.Add<UILabel>(sub, "MessageBox/Coin/value");
            Build.Node(sub, "MessageBox/LackCoin/bg/back");
            Build.Node(sub, "MessageBox/LackCoin/bg/confirm");
            // The charge dialog is built complete, then hidden until something opens it.
            Build.Charge(sub, "dlgCharge").gameObject.SetActive(false);
            Build.Add<UIScrollView>(sub, "TaskPanel/Tasks");
            // Twenty-one task rows, each with three labels and the receive and done/un nodes.
            for (int i = 1; i <= 21; i++)
            {
                foreach (string n in new[] { "progress", "prize", "count" }) Build.Add<UILabel>(sub, "TaskPanel/Tasks/" + i + "/" + n);
                foreach (string n in new[] { "receive", "done/un" }) Build.Node(sub, "TaskPanel/Tasks/" + i + "/" + n);
            }
            foreach (string n in new[] { "TaskPanel/close", "TaskPanel/black", "SetPanel/close", "SetPanel/effect/opt", "SetPanel/music/opt", "HelpPanel/Bg" })
                Build.Node(sub, n);
            // Hiding comes after every node is built, since Find returns null for a path not made
            // yet and the call would then throw.
            foreach (string n in new[] { "MessageBox/Message", "MessageBox/Coin", "MessageBox/LackCoin", "TaskPanel", "SetPanel", "HelpPanel" })
                sub.Find(n).gameObject.SetActive(false);

            Transform widgets = Build.Node(uiRoot, "Widgets").transform;
            Build.Node(widgets, "lockSign");
            Build.Node(widgets, "powerSign");
            Build.Add<UI2DSprite>(widgets, "bingo");
            Build.Add<UILabel>(widgets, "bingo/value");
            Build.Node(widgets, "bingo/double");

            ui = Build.Add<UIManager>(r, "UIManager");
            // Added straight onto the object rather than through Build, so these views get no
            // filled fields.
            foreach (System.Type t in new[] { typeof(GamePanelView), typeof(TaskPanelView), typeof(MessageBox), typeof(MenuView), typeof(SetPanelView) })
                ui.gameObject.AddComponent(t);

            // The pools: PoolController offers its prefabs to the effect pool; the HUD's pool holds coins and scores.
            PoolController pools = Build.Add<PoolController>(r, "PoolController");
            SpawnPool pool = pools.gameObject.AddComponent<SpawnPool>();
            pool.poolName = "Pool";
            // ToArray runs the Prefabs iterator here, creating every prefab at this point, one
            // copy of each.
            pools.list = new[] { new PrefabsInfo { prefabs = Prefabs().ToArray(), count = 1 } };
            SpawnPool uiPool = Build.Add<SpawnPool>(uiRoot, "UIPool");
            uiPool.poolName = "UIPool";
            // The coin and score templates under assets are the UI pool's only prefabs.
            uiPool._perPrefabPoolOptions.Add(new PrefabPool(Build.Node(assets.transform, "coin").transform));
            uiPool._perPrefabPoolOptions.Add(new PrefabPool(Build.Add<UILabel>(assets.transform, "score").transform));

            foreach (string n in new[] { "left", "right", "top", "bottom" })
            {
                // Each wall carries a Well and the "well" tag, and the dictionary keeps it by
                // side.
                Collider2D wall = Build.Add<Collider2D>(r, "Walls/" + n);
                wall.gameObject.AddComponent<Well>();
                wall.tag = "well";
                walls[n] = wall;
            }

            background = Build.Add<FishSceneHandler>(r, "Background");
            background.gameObject.AddComponent<SpriteRenderer>();
            Build.Add<SpriteRenderer>(background.transform, "next").gameObject.SetActive(false);
            Build.Add<SpriteRenderer>(background.transform, "water");
            // Three named background sprites, with a hidden "next" renderer and a "water" renderer
            // under the background.
            background.sprites = new[] { new Sprite { name = "bg_1" }, new Sprite { name = "bg_2" }, new Sprite { name = "bg_3" } };

            audio = Build.Add<AudioManager>(r, "AudioManager");
            Build.Add<AudioSource>(audio.transform, "BGM");
            Build.Node(audio.transform, "Effect");
            audio.bgm_audio = new[] { new AudioClip { name = "bgm_1" } };
            audio.misc = new[] { "wave", "catch", "fire", "casting", "lock", "gold", "bingo" }.Select(n => new AudioClip { name = n }).ToArray();
            // Death clips are set by reflection, so these names must match public fields of
            // AudioManager, or GetField returns null and the call throws.
            foreach (string n in new[] { "fish10_Die", "fish11_Die", "fish12_Die", "fish13_Die", "fish14_Die", "fish15_Die", "fish16_Die", "fish17_Die" })
                typeof(AudioManager).GetField(n).SetValue(audio, new[] { new AudioClip { name = n } });
        }

        /// <summary>The pool's prefabs: the seat, the bullets of each seat and level, the nets, 40 fish and the effects.</summary>
        IEnumerable<Transform> Prefabs()
        {
            // The seat prefab: a gun with its muzzle 0.5 up, the mark nodes, a limit mark 0.8 up
            // and a hidden lock line.
            Transform seat = Build.Add<Player>(assets.transform, "Player").transform;
            Gun gun = Build.Add<Gun>(seat, "gun");
            gun.gameObject.AddComponent<SpriteRenderer>();
            Build.Node(gun.transform, "bulletPos").transform.localPosition = new Vector3(0, 0.5f, 0);
            foreach (string n in new[] { "increase", "decrease", "expend", "score", "sgin_lock", "sgin_power", "bingo", "posFlag" }) Build.Node(seat, "marks/" + n);
            Build.Node(seat, "marks/limit").transform.localPosition = new Vector3(0, 0.8f, 0);
            Build.Add<LineRenderer>(seat, "lock_line").gameObject.SetActive(false);
            yield return seat;

            // Four levels by nine kinds make 36 bullets: c 0 is the ion bullet "bulletIon_lv", and
            // c 1 to 8 are "bulletc_lv".
            for (int lv = 1; lv <= 4; lv++)
                for (int c = 0; c <= 8; c++)
                {
                    Bullet bullet = Build.Add<Bullet>(assets.transform, c == 0 ? "bulletIon_" + lv : "bullet" + c + "_" + lv);
                    // Ordinary bullets get kind lv - 1 (0 to 3), and ion bullets get lv + 3 (4 to
                    // 7); level 2's ion bullet, for example, gets 5.
                    bullet.kind = (BulletKind)(lv - 1 + (c == 0 ? 4 : 0));
                    bullet.gameObject.AddComponent<SpriteRenderer>();
                    bullet.gameObject.AddComponent<Rigidbody2D>();
                    // One run frame, named after the bullet.
                    bullet.runFrames = new[] { new Sprite { name = bullet.name } };
                    yield return bullet.transform;
                }
            for (int i = 2; i <= 4; i++)
            {
                // Nets are named net2 to net4.
                SpriteAnimator net = Build.Add<SpriteAnimator>(assets.transform, "net" + i);
                net.gameObject.AddComponent<SpriteRenderer>();
                yield return net.transform;
            }
            for (int k = 0; k < 40; k++)
            {
                // The two named kinds are tested first, so they keep their types whatever index
                // they have; any other index from 30 up is a same kind bomb, and the rest are
                // plain fish. An index of 35 that is neither named kind, for example, gives a
                // SameKindBomb named fish36.
                System.Type type = k == (int)FishKind.FISHKIND_21 ? typeof(LKFish) : k == (int)FishKind.FISHKIND_23 ? typeof(FullScrrenBomb) : k >= 30 ? typeof(SameKindBomb) : typeof(Fish);
                // The cast needs every chosen type to derive from Fish.
                Fish fish = (Fish)Build.Add(type, assets.transform, "fish" + (k + 1));
                fish.gameObject.AddComponent<SpriteRenderer>();
                fish.gameObject.AddComponent<Collider2D>();
                fish.tag = "fish";
                if (type == typeof(LKFish))
                {
                    ((LKFish)fish).num = Enumerable.Range(0, 10).Select(n => new Sprite { name = "num_" + n }).ToArray();
                    Build.Add<SpriteRenderer>(fish.transform, "mul/num_1");
                    Build.Add<SpriteRenderer>(fish.transform, "mul/num_2");
                }
                if (type == typeof(FullScrrenBomb) || type == typeof(SameKindBomb))
                    Build.Add<SpriteRenderer>(fish.transform, "ring").gameObject.AddComponent<SpriteAnimator>().recycleModel = RecycleModel.Parent;
                yield return fish.transform;
            }
            foreach (string n in new[] { "Effect_Bomb_Coin", "Effect_Bomb_Ice", "Effect_Bomb_Point", "Effect_Pause" })
                yield return Build.Node(assets.transform, n).transform;
            // The stars effect carries one "star" child.
            Transform stars = Build.Node(assets.transform, "Reward_stars").transform;
            Build.Node(stars, "star");
            yield return stars;
        }

        public FishScene Load()
        {
            // Activating the root wakes every script in the scene, and the frame that follows lets
            // their first update run before a test goes on.
            root.SetActive(true);
            World.Frames(1);
            return this;
        }

        /// <summary>
        /// Both look-ups return null for a path that was never built.
        /// </summary>
        public Transform Hud(string path) { return hud.Find(path); }
        public Transform Sub(string path) { return sub.Find(path); }
    }
}
