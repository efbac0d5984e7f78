// The start: does the Unity player's part for what runs without scene files. It logs in through
// GameHall as the login dialog does, asks a game's room list as its game button does, enters the
// first room as the room button does and reports the seat it gets. What the client logs is printed.
//
//   dotnet run --project examples/Player -- <host:port> <account> <password> <NiuNiu2|NiuNiu4|NiuNiuTongBi|FishGame>
using System;
using System.Diagnostics;
using System.Threading;
using cyteLix.Net.protcol;
using UnityEngine;

public static class Program
{
    static bool Run(Func<bool> until, float seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!until())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            EngineHost.Frame(1 / 60f);
            Thread.Sleep(15);
        }
        return true;
    }

    public static int Main(string[] args)
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        string[] server = args[0].Split(':');
        UserInfo.URL = server[0];
        UserInfo.Port = int.Parse(server[1]);
        UserInfo.netChar = string.Empty;
        string account = args[1], password = args[2];
        Game game = (Game)Enum.Parse(typeof(Game), args[3]);
        uint[] gameIds = { 10900200, 10900400, 10900600, 70601800 };
        string[] scenes = { "SceneNiuNiu2", "SceneNiuNiu4", "SceneNiuNiuTongBi", "SceneFishGame" };

        // SceneLogin instantiates this from its gameHall prefab.
        GameObject hallObject = new GameObject("GameHall(Clone)");
        GameHall hall = hallObject.AddComponent<GameHall>();
        EngineHost.Frame(1 / 60f);

        string result = null;
        bool loggedIn = false;
        hall.connectSuccessEvent += () => hall.Login(account, password, string.Empty);
        hall.OnLoginSuccessEvent += () => { loggedIn = true; result = "logged in as " + UserInfo.userName + " (ID " + UserInfo.userID + ")"; };
        hall.OnLoginFailEvent += s => result = s;
        hall.ConnectToServer(UserInfo.URL, UserInfo.Port);
        if (!Run(() => result != null, 10))
        {
            Console.WriteLine("the hall server does not answer");
            return 1;
        }
        Console.WriteLine(result);
        if (!loggedIn) return 1;
        // The login dialog keeps these for the room servers.
        UserInfo.userAccount = account;
        UserInfo.userPassword = password;

        MSG_GP_R_RoomListInfo rooms = null;
        hall.getRoomListEvent += pro => rooms = pro;
        UserInfo.gameSelected = game;
        UserInfo.gameID = gameIds[(int)game];
        hall.GetRoomList(1, UserInfo.gameID);
        hall.GetGameCoin();
        if (!Run(() => rooms != null, 10) || rooms.list.Count == 0)
        {
            Console.WriteLine("no room list");
            return 1;
        }
        foreach (RoomInfoRec room in rooms.list)
            Console.WriteLine("room " + room.uRoomID + ": " + room.szGameRoomName + " at " + room.szServiceIP + ":" + room.uServicePort + ", at least " + room.i64LeaseTimeStart + " coins");

        RoomInfoRec first = rooms.list[0];
        UserInfo.roomIP = UserInfo.netChar + first.szServiceIP;
        UserInfo.roomID = first.uRoomID;
        UserInfo.roomPort = first.uServicePort;
        // The game scene's root objects that need no wiring.
        EngineHost.SceneLoaded = scene =>
        {
            new GameObject("GameBase").AddComponent<GameBase>();
            if (game == Game.NiuNiu2) new GameObject("GameNiuNiu2").AddComponent<GameNiuNiu2>();
            if (game == Game.NiuNiu4) new GameObject("GameNiuNiu4").AddComponent<GameNiuNiu4>();
            if (game == Game.NiuNiuTongBi) new GameObject("GameNiuNiuTongBi").AddComponent<GameNiuNiuTongBi>();
        };
        UserInfo.chairID = 111;
        Application.LoadLevel(scenes[(int)game]);
        if (!Run(() => UserInfo.chairID != 111, 10))
        {
            Console.WriteLine("the room does not answer");
            return 1;
        }
        Console.WriteLine("seated in " + first.szGameRoomName + ": desk " + UserInfo.deskID + ", chair " + UserInfo.chairID);
        GameBase.Instance.BreakConnect();
        hall.BreakConnect();
        return 0;
    }
}
