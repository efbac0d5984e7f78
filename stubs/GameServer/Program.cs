// A plain stand-in for the game's hall server and room servers: not the real servers, which cannot
// be had here. It speaks the client's wire format on 127.0.0.1 and answers each request the client
// sends, computed from what it was sent and from the accounts, balances and tables it keeps.
//
//   dotnet run --project stubs/GameServer -- [--hall 9001] [--rooms 9101,9102,9103,9104]
//       [--account name:password[:coins]]... [--version 1.6.0] [--notice text]
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            int hall = 9001;
            int[] rooms = { 9101, 9102, 9103, 9104 };
            Server server = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--hall") hall = int.Parse(args[i + 1]);
                if (args[i] == "--rooms") rooms = Array.ConvertAll(args[i + 1].Split(','), int.Parse);
            }
            server = new Server(hall, rooms);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                if (args[i] == "--account")
                {
                    string[] p = v.Split(':');
                    server.AddAccount(p[0], p[1], p.Length > 2 ? long.Parse(p[2]) : 100000);
                }
                if (args[i] == "--version") server.version = v;
                if (args[i] == "--notice") server.notice = v;
            }
            server.Start();
            Console.WriteLine("hall on 127.0.0.1:" + server.HallPort + ", rooms on " + string.Join(", ", server.games.ConvertAll(g => g.name + " " + g.port)));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
