/*
 * Drives the fish game client end to end against the in-process test server from ServerTest. Each
 * test logs in, enters room Id, and checks seats, HUD labels, bullets, fish and panels once the
 * server's replies arrive. The helpers build on each other. Enter logs in and waits for the config
 * and the task panel. Ready also closes the tasks and exchanges coins. NewFish has the server room
 * send a fish and waits until the client shows it. Place freezes a fish at a screen point. Shoot,
 * Hit and Catch fire at it and feed the collisions in by hand. Room and account state on the
 * server is changed or read inside lock (server.sync).
 */
using System.Collections.Generic;
using System.Linq;
using cyteLix.Net.protcol;
using DG.Tweening;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class FishTests : ServerTest
    {
        /// <summary>
        /// Game id of the room under test; it indexes server.rooms and each account's coins.
        /// HallScene wires the same id to btnEnterGameFish.
        /// </summary>
        const uint Id = 70601800;
        public FishTests()
        {
            // Set in the constructor, so it applies before any login. xUnit builds a new instance
            // for each test, so every test starts with this value.
            server.fishSeconds = 1000;
        }

        FishScene Enter(Account a)
        {
            LogIn(a.name, "secret1");
            ChooseRoom(Game.FishGame);
            FishScene s = new FishScene().Load();
            // Waits for both flags, so callers find the game config applied and the task panel
            // already open; Ready relies on the panel being open, since it closes it.
            World.Until(() => FishGameController.Instance.isInit && s.Sub("TaskPanel").gameObject.activeSelf, "the game config and the tasks");
            return s;
        }

        [Fact]
        public void EnteringBuildsTheSeatsAndAppliesTheConfig()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            FishScene s = Enter(a);
            // The scene builds eight seats, and the current player sits at the chair the login
            // reported in UserInfo.
            Assert.Equal(8, PlayerController.list.Count);
            Assert.Equal((int)UserInfo.chairID, PlayerController.currentPlayer.chairID);
            Assert.False(s.hud.parent.Find("Loading").gameObject.activeSelf);
            Assert.Equal(server.minBullet, FishGameController.gameConfig.minBullet);
            Assert.Equal("bgm_1", s.audio.transform.Find("BGM").GetComponent<AudioSource>().clip.name);
            Assert.Equal("5000", s.Hud("UserInfo/coin").GetComponent<UILabel>().text);
            Assert.True(s.Hud("PosFlag").gameObject.activeSelf);
            Assert.False(s.Sub("MessageBox/LackCoin").gameObject.activeSelf);
        }
    

        /// <summary>
        /// Room casts the rules of room Id to FishRoom. DeskOf takes the desk at the client's
        /// UserInfo.deskID, so server-side calls act on the desk the client sits at.
        /// </summary>
        FishRoom Room { get { return (FishRoom)server.rooms[Id].rules; } }
        Desk DeskOf() { return server.rooms[Id].desks[UserInfo.deskID]; }
        static Player Me { get { return PlayerController.currentPlayer; } }
        /// <summary>
        /// Score reads the current seat's score label. For chair 1 the path is
        /// "Seats/1/score/value".
        /// </summary>
        static string Score(FishScene s) { return s.Hud("Seats/" + Me.chairID + "/score/value").GetComponent<UILabel>().text; }

        /// <summary>In the room with the tasks closed and coins exchanged into score.</summary>
        FishScene Ready(Account a)
        {
            FishScene s = Enter(a);
            Build.Click(s.Sub("TaskPanel/close").gameObject);
            // Leaves half a second after closing the task panel before the exchange click.
            World.Seconds(0.5f);
            Build.Click(s.Hud("Buy/Once").gameObject);
            // Done once the seat's score equals server.exchangeCount. In the exchange test this
            // leaves "1000" score and "4000" coins out of 5000.
            World.Until(() => Me.fishScore == server.exchangeCount, "the exchange");
            return s;
        }

        /// <summary>Asks the server for a fish of the kind and waits until it swims.</summary>
        Fish NewFish(int kind)
        {
            int id;
            // SendFish runs under server.sync because the room is shared with the server's own
            // thread. It returns the id the client later uses for the fish.
            lock (server.sync) id = Room.SendFish(DeskOf(), kind);
            World.Until(() => FishGameController.fishController.GetFish(id) != null, "fish " + id);
            return FishGameController.fishController.GetFish(id);
        }

        /// <summary>Holds the fish still at a screen point.</summary>
        static void Place(Fish fish, float x, float y)
        {
            // Pausing the move tween stops the fish's path, so the position set below holds.
            fish.moveTweener.Pause();
            // The screen point is converted at depth 0, and z is then forced to 0 to keep the fish
            // in the 2D play plane.
            Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
            fish.transform.position = new Vector3(p.x, p.y, 0);
        }

        /// <summary>A touch in the middle of the field until the server's echo spawns a bullet.</summary>
        static Bullet Shoot()
        {
            // Snapshots the pooled bullets first, so the new bullet is found by difference instead
            // of by order or name.
            HashSet<Bullet> before = new HashSet<Bullet>(PoolController.spawnPool.GetComponentsInChildren<Bullet>());
            EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
            Bullet shot = null;
            // The lambda assigns shot as it searches, so when Until returns, shot holds the first
            // bullet not seen before the touch.
            World.Until(() => (shot = PoolController.spawnPool.GetComponentsInChildren<Bullet>().FirstOrDefault(b => !before.Contains(b))) != null, "the bullet");
            EngineHost.SetMouse(Vector3.zero, false);
            // Releases the touch and then waits another 0.35 s, which spaces consecutive Shoot
            // calls apart.
            World.Seconds(0.35f);
            return shot;
        }

        /// <summary>Shoots at the fish until the server has counted its hits.</summary>
        static void Hit(Fish fish, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Bullet shot = Shoot();
                // The trigger is delivered directly with the fish's collider, so the hit counts
                // wherever the bullet actually flies.
                EngineHost.SendMessage(shot.gameObject, "OnTriggerEnter2D", fish.GetComponent<Collider2D>());
            }
        }

        static Fish Alive(int id) { return FishGameController.fishController.GetFish(id); }

        /// <summary>Hits the fish as often as its kind needs and waits until it is gone.</summary>
        static void Catch(Fish fish)
        {
            int id = fish.ID;
            // Fires exactly as many shots as FishRoom.Hits gives for this kind. The fish's id is
            // read first because the Fish object is gone once it is caught.
            Hit(fish, FishRoom.Hits((int)fish.kind));
            World.Until(() => Alive(id) == null, "the catch of fish " + id);
        }

        [Fact]
        public void UnderTheRoomsLimitTheLackCoinBoxShowsAndTheGameWaits()
        {
            // Only 500 coins, which is under the room's limit, so the lack-coin box shows instead
            // of the tables. normalPlay stays false and the loading screen stays up.
            Account a = server.AddAccount("alice1", "secret1", 500);
            LogIn(a.name, "secret1");
            ChooseRoom(Game.FishGame);
            FishScene s = new FishScene().Load();
            World.Until(() => s.Sub("MessageBox/LackCoin").gameObject.activeSelf, "the lack-coin box");
            Assert.False(FishGameController.Instance.normalPlay);
            Assert.True(s.hud.parent.Find("Loading").gameObject.activeSelf);
            Build.Click(s.Sub("MessageBox/LackCoin/bg/confirm").gameObject);
            // Confirming the box opens the charge dialog.
            Assert.True(s.Sub("dlgCharge").gameObject.activeSelf);
        }

        [Fact]
        public void ExchangingTurnsCoinsIntoTheSeatsScoreUnderTheChairsCheckCode()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            // Someone away from the table holds chair 0, so the check code is made for chair 1.
            lock (server.sync) server.Room(server.GameById(Id)).desks[0].chairs[0] = new Seat { id = 1, account = server.AddAccount("bob1", "secret1", 5000), desk = 0, chair = 0 };
            FishScene s = Ready(a);
            Assert.Equal(1, Me.chairID);
            // One exchange moves exchangeCount from coins to score. "Buy/All" then moves the rest,
            // so the score becomes 5000 and the coins fall to 0 on both client and server.
            Assert.Equal("1000", Score(s));
            Assert.Equal("4000", s.Hud("UserInfo/coin").GetComponent<UILabel>().text);
            Build.Click(s.Hud("Buy/All").gameObject);
            World.Until(() => Me.fishScore == 5000, "the second exchange");
            Assert.Equal("0", s.Hud("UserInfo/coin").GetComponent<UILabel>().text);
            lock (server.sync) Assert.Equal(0, a.coins[Id]);
            // The log is shared with the server thread, so it is read under its own lock. No
            // "wrong check" line means the check code matched chair 1.
            lock (log) Assert.DoesNotContain(log, l => l.Contains("wrong check"));
        }

        [Fact]
        public void TheEchoedShotFliesFromTheGunAndTurnsBackAtTheWalls()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            Bullet shot = Shoot();
            // The sprite name carries chair + 1 and the gun level. Chair 1 at the default bet
            // gives "bullet2_1"; the bet test gets "_2" with minBullet 100.
            Assert.Equal("bullet" + (Me.chairID + 1) + "_1", shot.Render.sprite.name);
            Assert.Equal(server.minBullet.ToString(), s.Hud("Seats/" + Me.chairID + "/expend").GetComponent<UILabel>().text);
            // Each shot shows its cost in "expend" and takes it off the score. The position flag
            // hides after the first shot.
            Assert.Equal((server.exchangeCount - server.minBullet).ToString(), Score(s));
            Assert.False(s.Hud("PosFlag").gameObject.activeSelf);
            Vector3 at = shot.transform.position;
            World.Frames(2);
            // The bullet must have moved within two frames, which shows it has its own velocity.
            Assert.NotEqual(at, shot.transform.position);
            Rigidbody2D body = shot.GetComponent<Rigidbody2D>();
            Vector2 v = body.velocity;
            // Hitting the top wall flips only the vertical velocity. Hitting the left wall flips
            // only the horizontal one. Both are compared to 3 decimals.
            EngineHost.SendMessage(shot.gameObject, "OnTriggerEnter2D", s.walls["top"]);
            Assert.Equal(-v.y, body.velocity.y, 3);
            Assert.Equal(v.x, body.velocity.x, 3);
            v = body.velocity;
            EngineHost.SendMessage(shot.gameObject, "OnTriggerEnter2D", s.walls["left"]);
            Assert.Equal(-v.x, body.velocity.x, 3);
            Assert.Equal(v.y, body.velocity.y, 3);
        }

        [Fact]
        public void TheBetSetsTheGunLevelAndTheIonFishGivesPowerUntilTheServerEndsIt()
        {
            // Both values are set before Ready so the room uses them. A bet of 100 shows as gun
            // level 2, and powerSeconds 1 makes the power end soon.
            server.minBullet = 100;
            server.powerSeconds = 1;
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            SpriteRenderer gun = Me.transform.Find("gun").GetComponent<SpriteRenderer>();
            Assert.Equal("gun1_2", gun.sprite.name);
            Fish ion = NewFish((int)FishKind.FISHKIND_17);
            Place(ion, Screen.width / 2, Screen.height / 2);
            Hit(ion, FishRoom.Hits((int)FishKind.FISHKIND_17));
            // Catching the ion kind switches the player to PowerPlay. That changes the gun sprite
            // to "gun2_2" and the bullet to "bulletIon_2" until the server returns the player to
            // Default.
            World.Until(() => Me.mState == PlayerState.PowerPlay, "the power cannon");
            Assert.Equal("gun2_2", gun.sprite.name);
            Assert.Equal("bulletIon_2", Shoot().Render.sprite.name);
            World.Until(() => Me.mState == PlayerState.Default, "the end of the power");
            Assert.Equal("gun1_2", gun.sprite.name);
            Assert.Equal("bullet" + (Me.chairID + 1) + "_2", Shoot().Render.sprite.name);
        }

        [Fact]
        public void LockingTakesTheLowestBigFishAndSwitchingMovesToTheNext()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            Fish[] big = new Fish[3];
            for (int i = 0; i < 3; i++)
            {
                // Kinds 15, 16 and 17 are placed at x 400, 650 and 900, all at y 400.
                big[i] = NewFish((int)FishKind.FISHKIND_15 + i);
                Place(big[i], 400 + 250 * i, 400);
            }
            Build.Click(s.Hud("Lock").gameObject);
            World.Frames(2);
            // The first lock takes big[0], the lowest kind. Its sign reads "lock_fish15", and the
            // lock line ends at that fish.
            Assert.Same(big[0], Me.lockFish_c);
            Assert.True(s.Hud("Lock/on").gameObject.activeSelf);
            Transform sign = s.Hud("Seats/" + Me.chairID + "/lockSign_" + Me.chairID);
            Assert.Equal("lock_fish15", sign.GetComponent<UISprite>().spriteName);
            Assert.Equal(big[0].transform.position, Me.lock_line.points[1]);

            Build.Click(s.Hud("Lock").gameObject);
            World.Frames(2);
            Assert.Same(big[1], Me.lockFish_c);
            // After the second click all three big fish are in the lock list, and big[1] is the
            // current target.
            Assert.Equal(3, Me.lockedFishlist.Count);
            Assert.Equal("lock_fish16", sign.GetComponent<UISprite>().spriteName);
            Assert.Equal(big[1].transform.position, Me.lock_line.points[1]);
            // The locked fish draws the shot, wherever the touch is.
            Shoot();
            Transform gun = Me.transform.Find("gun");
            // The gun's z rotation must match ShootAngle to the locked fish up to whole turns. For
            // example, an angle of 30 against a rotation of 390 gives -1 turns, which passes.
            float turns = (gun.GetComponent<Gun>().ShootAngle(big[1].transform.position) - gun.localEulerAngles.z) / 360;
            Assert.Equal(System.Math.Round(turns), turns, 4);
            // Past the last fish in the list, the lock comes round to the first again.
            for (int i = 0; i < 3; i++) Build.Click(s.Hud("Lock").gameObject);
            World.Frames(2);
            Assert.Same(big[0], Me.lockFish_c);
        }

        [Fact]
        public void AHitSendsTheCatchAndTheReplyKillsTheFishAndPaysTheSeat()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            Fish fish = NewFish(0);
            Place(fish, Screen.width / 2, Screen.height / 2);
            Catch(fish);
            // The pay is the kind's multiple times the bet. The expected score is the starting
            // exchange, minus one bullet's cost, plus that pay.
            long gain = FishRoom.Multiple(0) * server.minBullet;
            World.Frames(2);
            long expected = server.exchangeCount - server.minBullet + gain;
            Assert.Equal(expected, Me.fishScore);
            Assert.Equal(expected.ToString(), Score(s));
            Transform popups = PoolController.uiSpawnPool.transform;
            Assert.Contains(popups.GetComponentsInChildren<UILabel>(), l => l.text == gain.ToString());
            // The popup pool shows the pay as a label and as MathfAide.CoinCount(gain) sprites
            // named "coin...".
            Assert.Equal(MathfAide.CoinCount((int)gain), popups.GetComponentsInChildren<UISprite>().Count(c => c.name.StartsWith("coin")));
        }

        [Fact]
        public void BombsCatchWhatTheyCover()
        {
            Ready(server.AddAccount("alice1", "secret1", 5000));
            int x = Screen.width / 2, y = Screen.height / 2;

            // Same kind: its twin goes with it wherever it swims.
            Fish same = NewFish(30), twin = NewFish(30);
            Place(same, x, y);
            // The twin sits off screen at x -300, so it can only go because it is the same kind.
            Place(twin, -300, y);
            Catch(same);
            Assert.Null(Alive(twin.ID));

            // Area: the fish beside it goes, the one far from it stays.
            Fish area = NewFish((int)FishKind.FISHKIND_21), near = NewFish(0), far = NewFish(1);
            Place(area, x, y);
            Place(near, x + 100, y - 100);
            // near is 100 px right and 100 px up from the bomb; far is 600 px to the right.
            Place(far, x + 600, y);
            Catch(area);
            Assert.Null(Alive(near.ID));
            Assert.NotNull(Alive(far.ID));

            // Full screen: every fish on the screen goes, one off it stays.
            Fish screen = NewFish((int)FishKind.FISHKIND_23), off = NewFish(2);
            Place(screen, x, y);
            Place(off, -300, y);
            Catch(screen);
            // far survived the area bomb and is still on screen, so the full-screen bomb takes it.
            // off, at x -300, stays.
            Assert.Null(Alive(far.ID));
            Assert.NotNull(Alive(off.ID));

            // Freeze: the bomb goes and every fish stops where it is.
            Fish freeze = NewFish((int)FishKind.FISHKIND_22), swimmer = NewFish(3);
            Place(freeze, x, y);
            Catch(freeze);
            // swimmer was never placed, so it still follows its tween. Its position staying the
            // same over a second shows the freeze, and fishState reads Pause.
            Vector3 at = swimmer.transform.position;
            World.Seconds(1);
            Assert.Equal(at, swimmer.transform.position);
            Assert.Equal(FishState.Pause, FishGameController.fishController.fishState);
        }

        [Fact]
        public void AFishTideSlidesTheBackgroundAndBuildsTheScenesFormation()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            // This fish, made before any tide, must be gone after every tide.
            int old = NewFish(0).ID;
            for (int scene = 0; scene < 5; scene++)
            {
                // Each tide runs under server.sync. The client raises switchScene and shows the
                // "next" background during the slide. The new background is sprites[scene % 3];
                // scene 4, for example, gives sprites[1].
                lock (server.sync) Room.Tide(DeskOf(), scene);
                World.Until(() => FishGameController.Instance.switchScene, "the tide");
                Assert.True(s.background.transform.Find("next").gameObject.activeSelf);
                World.Until(() => !FishGameController.Instance.switchScene, "the new scene");
                Assert.Equal(s.background.sprites[scene % 3].name, s.background.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Null(Alive(old));
            }
        }

        [Fact]
        public void AKillCompletesItsTaskWhosePrizeIsClaimedFromTheMenusTaskPanel()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            Transform task = s.Sub("TaskPanel/Tasks/1");
            // Task 1 starts at "0/1" with a prize of 100. One catch of kind 0 completes it, hides
            // "done/un" and raises the menu's point badge.
            Assert.Equal("0/1", task.Find("progress").GetComponent<UILabel>().text);
            Assert.Equal("100", task.Find("prize").GetComponent<UILabel>().text);
            Fish fish = NewFish(0);
            Place(fish, Screen.width / 2, Screen.height / 2);
            Catch(fish);
            Assert.Equal("1/1", task.Find("progress").GetComponent<UILabel>().text);
            Assert.False(task.Find("done/un").gameObject.activeSelf);
            Assert.True(s.Hud("Menu/point").gameObject.activeSelf);

            Build.Click(s.Hud("Menu").gameObject);
            Build.Click(s.Hud("Menu/MenuList/Task").gameObject);
            World.Seconds(0.5f);
            Assert.True(s.Sub("TaskPanel").gameObject.activeSelf);
            long before = Me.fishScore;
            Build.Click(task.Find("done").gameObject);
            // Claiming adds exactly the prize to the score. The task then shows "receive", the
            // badge goes off and the coin box reads "x100".
            World.Until(() => Me.fishScore == before + 100, "the prize");
            Assert.True(task.Find("receive").gameObject.activeSelf);
            Assert.False(task.Find("done").gameObject.activeSelf);
            Assert.False(s.Hud("Menu/point").gameObject.activeSelf);
            Assert.Equal("x100", s.Sub("MessageBox/Coin/value").GetComponent<UILabel>().text);
        }

        [Fact]
        public void TheMenusSettingsSwitchMusicAndEffectsAndItsHelpHoldsTheGun()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            Build.Click(s.Hud("Menu").gameObject);
            Build.Click(s.Hud("Menu/MenuList/Set").gameObject);
            Assert.True(s.Sub("SetPanel").gameObject.activeSelf);
            Assert.True(s.Sub("SetPanel/music/opt").gameObject.activeSelf);
            Build.Click(s.Sub("SetPanel/music").gameObject);
            // Switching music off hides its "opt" mark, disables the BGM source and stores
            // isMusicOpen as 0. The effect switch clears UserInfo.isSoundOpen, and a second music
            // click turns BGM back on.
            Assert.False(s.Sub("SetPanel/music/opt").gameObject.activeSelf);
            Assert.False(s.audio.transform.Find("BGM").GetComponent<AudioSource>().enabled);
            Assert.Equal(0, PlayerPrefs.GetInt("isMusicOpen"));
            Build.Click(s.Sub("SetPanel/effect").gameObject);
            Assert.False(UserInfo.isSoundOpen);
            Build.Click(s.Sub("SetPanel/music").gameObject);
            Assert.True(s.audio.transform.Find("BGM").GetComponent<AudioSource>().enabled);
            Build.Click(s.Sub("SetPanel/close").gameObject);
            World.Seconds(0.5f);
            Assert.False(s.Sub("SetPanel").gameObject.activeSelf);

            Build.Click(s.Hud("Menu/MenuList/Help").gameObject);
            Assert.True(s.Sub("HelpPanel").gameObject.activeSelf);
            // While a panel is up a touch does not fire.
            EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
            World.Seconds(0.5f);
            EngineHost.SetMouse(Vector3.zero, false);
            // The pool must be empty because Ready fires no shot. The Shoot after the help panel
            // closes proves firing works again.
            Assert.Empty(PoolController.spawnPool.GetComponentsInChildren<Bullet>());
            Build.Click(s.Sub("HelpPanel/Bg").gameObject);
            Assert.False(s.Sub("HelpPanel").gameObject.activeSelf);
            Shoot();
        }

        [Fact]
        public void QuittingSettlesTheScoreBackIntoCoinsThenGoesToTheLogin()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            FishScene s = Ready(a);
            Shoot();
            Build.Click(s.Hud("Quit").gameObject);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");
            // After one shot and quitting, the remaining score goes back as coins. The client and
            // the server account both hold 4990.
            Assert.Equal(4990, UserInfo.userCoinFishGame);
            lock (server.sync) Assert.Equal(4990, a.coins[Id]);
        }

        [Fact]
        public void ALostConnectionShowsItsMessageWhoseConfirmQuits()
        {
            FishScene s = Ready(server.AddAccount("alice1", "secret1", 5000));
            // Stopping the server drops the connection. The message box shows the lost-connection
            // text, and its confirm button leads back to SceneLogin.
            server.Stop();
            World.Until(() => s.Sub("MessageBox/Message").gameObject.activeSelf, "the message");
            Assert.Equal("网络连接异常，请重新登录...", s.Sub("MessageBox/Message/Box/value").GetComponent<UILabel>().text);
            Build.Click(s.Sub("MessageBox/Message/Box/confirm").gameObject);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");
        }
    }
}
