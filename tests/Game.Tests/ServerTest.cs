using System;
using System.Collections.Generic;
using cyteLix.Net.protcol;
using GameServer;

namespace GameTests
{
    /// <summary>A test with the server stand-in on free loopback ports and the client pointed at it.</summary>
    public abstract class ServerTest : IDisposable
    {
        protected readonly Server server = new Server(0, new[] { 0, 0, 0, 0 });
        /// <summary>What the server stand-in logged.</summary>
        protected readonly List<string> log = new List<string>();

        protected ServerTest()
        {
            server.Log = s => { lock (log) log.Add(s); };
            server.Start();
            Fresh();
        }

        /// <summary>An empty world with the client's settings pointed at the server.</summary>
        protected void Fresh()
        {
            if (GameBase.Instance && GameBase.Instance.client != null) GameBase.Instance.client.CloseConnect();
            if (GameHall.Instance) GameHall.Instance.BreakConnect();
            World.Reset();
            UserInfo.URL = "127.0.0.1";
            UserInfo.Port = server.HallPort;
            UserInfo.netChar = string.Empty;
        }

        /// <summary>Logs in through GameHall, as the login dialog does.</summary>
        protected GameHall LogIn(string name, string password)
        {
            GameHall hall = GameHall.Instance;
            if (!hall)
            {
                hall = new UnityEngine.GameObject("GameHall(Clone)").AddComponent<GameHall>();
                World.Frames(1);
            }
            bool done = false;
            GameHall.LoginSuccessDelegate ok = () => done = true;
            GameHall.connectSuccessDelegate login = () => hall.Login(name, password, string.Empty);
            hall.OnLoginSuccessEvent += ok;
            hall.connectSuccessEvent += login;
            hall.ConnectToServer(UserInfo.URL, UserInfo.Port);
            World.Until(() => done, "the login");
            hall.OnLoginSuccessEvent -= ok;
            hall.connectSuccessEvent -= login;
            UserInfo.userAccount = name;
            UserInfo.userPassword = password;
            return hall;
        }

        /// <summary>The login scene, logged in through its login dialog, with the game menu up.</summary>
        internal HallScene LoggedIn(string name, string password)
        {
            HallScene s = new HallScene().Load();
            s.login.inputUserName.value = name;
            s.login.inputPassword.value = password;
            Build.Click(s.login.btnLogin);
            World.Until(() => s.scene.pnlGameMenu.activeSelf && !s.scene.tipConnect.activeSelf, "the game menu");
            World.Seconds(0.5f);
            return s;
        }

        /// <summary>Picks the game's first room, as its game and room buttons do.</summary>
        protected void ChooseRoom(global::Game game)
        {
            uint[] ids = { 10900200, 10900400, 10900600, 70601800 };
            GameServer.Game g = server.GameById(ids[(int)game]);
            UserInfo.gameSelected = game;
            UserInfo.gameID = g.id;
            UserInfo.roomID = g.roomId;
            UserInfo.roomIP = server.roomIP;
            UserInfo.roomPort = (uint)g.port;
            bool coins = false;
            GameHall.getGameCoinDelegate got = c => coins = true;
            GameHall.Instance.getGameCoinEvent += got;
            GameHall.Instance.GetGameCoin();
            World.Until(() => coins, "the coins for the game");
            GameHall.Instance.getGameCoinEvent -= got;
        }

        /// <summary>Bob, password secret2, logs on to the game's room over a second connection.</summary>
        internal RawClient LogOnBob(uint game, Account bob)
        {
            RawClient other = new RawClient(server.GameById(game).port);
            other.cs.SendPro(new MSG_GR_S_RoomLogon { uNameID = game, dwUserID = bob.id, szMD5Pass = Server.Md5("secret2"), SN = "" });
            other.Wait(100, 2);
            return other;
        }

        /// <summary>Bob takes a seat, at the desk of the player already there if a chair is free.</summary>
        internal Seat SeatBob(uint game, RawClient other, Account bob)
        {
            other.cs.SendPro(new MSG_GR_S_GetSeat());
            Seat b = null;
            World.Until(() => { lock (server.sync) b = server.rooms[game].seats.Find(x => x.account == bob && x.desk >= 0); return b != null; }, "bob's seat");
            return b;
        }

        /// <summary>Two coin refreshes for a user the room has not listed, as for one who left; the table takes both.</summary>
        protected void RefreshAnUnlistedUserTwice(uint game)
        {
            lock (server.sync)
                foreach (Seat p in server.rooms[game].seats)
                    for (int i = 0; i < 2; i++) server.Send(p, Rules.Refresh(999999, 10));
            World.Seconds(3);
        }

        public virtual void Dispose()
        {
            // What the scripts threw, Unity would have logged; a job that throws fails its test.
            Exception[] thrown = UnityEngine.EngineHost.LoggedExceptions.ToArray();
            Fresh();
            server.Stop();
            Xunit.Assert.Empty(thrown);
        }
    }
}
