// Part of the plain stand-in for the game's servers (see Program.cs): the listeners, the
// connections and the accounts they share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using cyteLix.Net;

namespace GameServer
{
    public class Account
    {
        public int id;
        public string name, nickName, md5, bankMd5, phone = string.Empty;
        public byte boy = 1;
        public long bank;
        public bool locked, smsRequired;
        public string machine;
        public string smsCode;
        public readonly Dictionary<uint, long> coins = new Dictionary<uint, long>();
        public Connection hall;
    }

    public class Game
    {
        public uint id, roomId;
        public string name, roomName, table;
        public int port, seats, coinLimit;
    }

    public class Connection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly int checkCode;
        public Account account;
        public object state;
        public volatile bool closed;

        public Connection(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
            checkCode = RandomNumberGenerator.GetInt32(1000, 1000000);
        }

        public void Send(Wire w)
        {
            w.Pack();
            lock (stream)
            {
                try { stream.Write(w.bytes, 0, (int)w.header.uMessageSize); }
                catch (Exception) { Close(); }
            }
        }

        public void Send(DataBase pro, uint handleCode)
        {
            pro.header.bHandleCode = handleCode;
            pro.Pack();
            lock (stream)
            {
                try { stream.Write(pro.bytes, 0, (int)pro.header.uMessageSize); }
                catch (Exception) { Close(); }
            }
        }

        public void Close()
        {
            closed = true;
            client.Close();
        }

        // Reads whole packets until the peer goes; a header without the check code drops it.
        public void Run(Server server, Action<Connection, Wire> handle)
        {
            byte[] buf = new byte[DataBase.HEAD_LEN + DataBase.MAX_SEND_SIZE];
            try
            {
                while (Fill(buf, 0, DataBase.HEAD_LEN))
                {
                    int size = BitConverter.ToInt32(buf, 0);
                    if (size < DataBase.HEAD_LEN || size > buf.Length || !Fill(buf, DataBase.HEAD_LEN, size - DataBase.HEAD_LEN)) break;
                    byte[] packet = new byte[buf.Length];
                    Array.Copy(buf, packet, size);
                    Wire w = Wire.Read(packet);
                    if (w.header.bReserve != (uint)checkCode)
                    {
                        server.Log("packet " + w.header.bMainID + "/" + w.header.bAssistantID + " without the check code: dropped the connection");
                        break;
                    }
                    lock (server.sync) handle(this, w);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
            Close();
        }

        bool Fill(byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buf, offset, count);
                if (n <= 0) return false;
                offset += n;
                count -= n;
            }
            return true;
        }
    }

    public partial class Server
    {
        public readonly object sync = new object();
        public readonly List<Account> accounts = new List<Account>();
        public readonly List<Game> games = new List<Game>();
        public const int GamePower = 7;
        public const double TransferTax = 0.01;
        public Action<string> Log = Console.WriteLine;
        public string version = "1.6.0";
        public string notice = "欢迎光临游戏大厅";
        public string roomIP = "127.0.0.1";
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<Connection> connections = new List<Connection>();
        readonly int hallPort;
        int nextUserId = 10001;

        public Server(int hallPort, int[] roomPorts)
        {
            this.hallPort = hallPort;
            string[] names = { "二人牛牛", "四人牛牛", "通比牛牛", "李逵劈鱼" };
            uint[] ids = { 10900200, 10900400, 10900600, 70601800 };
            int[] seats = { 2, 4, 6, 8 };
            for (int i = 0; i < ids.Length; i++)
                games.Add(new Game { id = ids[i], roomId = (uint)(i + 1), name = names[i], roomName = names[i] + "初级场", table = "1倍场", port = roomPorts[i], seats = seats[i], coinLimit = 1000 });
        }

        public int HallPort { get { return ((IPEndPoint)listeners[0].LocalEndpoint).Port; } }
        public Game GameById(uint id) { return games.Find(g => g.id == id); }

        public static string Md5(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        public Account AddAccount(string name, string password, long coins)
        {
            lock (sync)
            {
                Account a = new Account { id = nextUserId++, name = name, nickName = name, md5 = Md5(password), bankMd5 = Md5(password), bank = coins };
                foreach (Game g in games) a.coins[g.id] = coins;
                accounts.Add(a);
                return a;
            }
        }

        public Account FindAccount(string name) { lock (sync) return accounts.Find(a => a.name == name); }

        public void Start()
        {
            Listen(hallPort, HandleHall, null);
            foreach (Game g in games) { Game game = g; Listen(g.port, (c, w) => HandleRoom(c, w, game), g); }
        }

        void Listen(int port, Action<Connection, Wire> handle, Game game)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listeners.Add(l);
            if (game != null) game.port = ((IPEndPoint)l.LocalEndpoint).Port;
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Connection c = new Connection(l.AcceptTcpClient());
                        lock (sync) connections.Add(c);
                        new Thread(() => Serve(c, handle, game)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            });
            t.IsBackground = true;
            t.Start();
        }

        void Serve(Connection c, Action<Connection, Wire> handle, Game game)
        {
            // Connect-success carries the check code that every later header must hold.
            c.Send(new Wire(1, 3, 0, w => w.Byte(1).Byte(0).Byte(0).Byte(0).Long(19830408L + 17L * c.checkCode)));
            c.Run(this, handle);
            lock (sync)
            {
                connections.Remove(c);
                if (game != null) LeaveRoom(c, game);
                else if (c.account != null && c.account.hall == c) c.account.hall = null;
            }
        }

        public volatile bool stopped;

        public void Stop()
        {
            stopped = true;
            foreach (TcpListener l in listeners) l.Stop();
            lock (sync) foreach (Connection c in connections.ToArray()) c.Close();
        }
    }
}
