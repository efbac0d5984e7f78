// Part of the plain stand-in for the game's servers (see Program.cs): the room server common to
// the games. It logs players on, keeps the user list, seats them at desks beside players it plays
// itself, and hands each desk's game to the game's rules.
using System;
using System.Collections.Generic;
using System.Linq;
using cyteLix.Net;
using cyteLix.Net.protcol;

namespace GameServer
{
    /// <summary>A player in a room: a logged-on account, or one the stand-in plays itself.</summary>
    public class Seat
    {
        public int id;
        public string nickName;
        public byte boy = 1;
        public Account account;
        public Connection conn;
        public Game game;
        public int desk = -1, chair = -1;
        public byte state;
        public bool cut;
        public long robotCoins = 1000000;

        public bool Robot { get { return account == null; } }
        public bool Human { get { return account != null && !cut && conn != null && !conn.closed; } }
        public long Coins
        {
            get { return Robot ? robotCoins : account.coins[game.id]; }
            set { if (Robot) robotCoins = value; else account.coins[game.id] = value; }
        }
    }

    public class Desk
    {
        public int no;
        public Seat[] chairs;
        public bool playing, played;
        public object hand;
    }

    /// <summary>What one game does on its desks.</summary>
    public abstract class Rules
    {
        public Server server;
        public RoomState room;
        /// <summary>Every player at the desk agreed: the hand begins.</summary>
        public abstract void Begin(Desk d);
        /// <summary>A game message (180/*) from a player.</summary>
        public abstract void Message(Seat p, Desk d, Wire w);
        /// <summary>The station (150/1) and its table (150/2) for a player who asks the status.</summary>
        public abstract void Status(Seat p, Desk d);
        /// <summary>A player who left in a hand is played for, as a robot would.</summary>
        public virtual void Play(Seat p, Desk d) { }
        /// <summary>Whether a player who left in a hand keeps the seat after it, to come back to.</summary>
        public virtual bool KeepsLeavers { get { return false; } }
        /// <summary>How many of a desk's chairs the stand-in fills with its own players.</summary>
        public virtual int Robots { get { return room.game.seats - 1; } }

        /// <summary>Coins change hands; each player's refresh (103/6) carries the change.</summary>
        public void Settle(Desk d, long[] change)
        {
            for (int i = 0; i < d.chairs.Length; i++)
            {
                Seat s = d.chairs[i];
                if (s == null) continue;
                s.Coins += change[i];
                foreach (Seat o in room.seats)
                    server.Send(o, Refresh(s.id, change[i]));
            }
            server.HandOver(room, d);
        }

        /// <summary>The refresh (103/6) of a user's coins by a change.</summary>
        public static Wire Refresh(int userId, long delta)
        {
            return new Wire(PMessageID.MDM_GR_USER, PMessageID.MDM_GR_P_2_REFRESH_USER_INFO, 0, w => w.Int(userId).Align(8).Long(0).Long(delta).Long(0).Byte(0).Byte(0).Byte(0).Byte(0)
                .Align(8).Byte(0).Align(8).Long(0).Long(0).Int(0).Int(0).Int(0).Int(0).Int(0));
        }
    }

    public class RoomState
    {
        public Game game;
        public Rules rules;
        public readonly List<Seat> seats = new List<Seat>();
        public Desk[] desks;
    }

    public partial class Server
    {
        public const uint DeskCount = 10;
        /// <summary>Real seconds before a player who left in a hand is played for.</summary>
        public double cutSeconds = 20;
        /// <summary>Real seconds a TongBi deal lasts before the showing begins.</summary>
        public double dealSeconds = 2;
        /// <summary>The fishing room: seconds between fish, seconds of the power cannon, the kinds it sends, the least bullet, coins a score exchange takes.</summary>
        public double fishSeconds = 2, powerSeconds = 8;
        public int[] fishKinds = Enumerable.Range(0, 23).Concat(new[] { 30 }).ToArray();
        public int minBullet = 10, exchangeCount = 1000;
        public readonly Dictionary<uint, RoomState> rooms = new Dictionary<uint, RoomState>();
        int nextRobotId = 90001;

        public RoomState Room(Game g)
        {
            RoomState r;
            if (!rooms.TryGetValue(g.id, out r))
            {
                r = new RoomState { game = g, desks = new Desk[DeskCount] };
                for (int i = 0; i < DeskCount; i++) r.desks[i] = new Desk { no = i, chairs = new Seat[g.seats] };
                r.rules = NewRules(g);
                r.rules.server = this;
                r.rules.room = r;
                rooms[g.id] = r;
            }
            return r;
        }

        Rules NewRules(Game g)
        {
            if (g.id == 10900200) return new NiuNiu2();
            if (g.id == 10900400) return new NiuNiu4();
            if (g.id == 10900600) return new TongBi();
            if (g.id == 70601800) return new FishRoom();
            return null;
        }

        int Seated(Game g)
        {
            return rooms.ContainsKey(g.id) ? rooms[g.id].seats.Count(s => s.desk >= 0) : 0;
        }

        public void Send(Seat p, Wire w) { if (p.Human) p.conn.Send(w); }
        public void Send(Seat p, cyteLix.Net.DataBase pro, uint handle) { if (p.Human) p.conn.Send(pro, handle); }

        public void ToRoom(RoomState r, Func<Wire> make) { foreach (Seat p in r.seats) Send(p, make()); }
        public void ToDesk(Desk d, Func<Wire> make) { foreach (Seat p in d.chairs) if (p != null) Send(p, make()); }

        /// <summary>A user record as the user list, the logon result and a newcomer carry it.</summary>
        public static void User(Wire r, Seat u)
        {
            r.Int(u.id).Int(0).Int(u.id).Int(0).Long(u.Coins).Long(u.Robot ? 0 : u.account.bank).Long(0).UInt(0).UInt(0).UInt(0).UInt(0)
                .Str(u.Robot ? u.nickName : u.account.name, 61).Str(string.Empty, 61).UInt(0)
                .Byte((byte)(u.desk < 0 ? 255 : u.desk)).Byte((byte)(u.chair < 0 ? 255 : u.chair)).Byte(u.state).Byte(0).Byte(0)
                .UInt(0x0100007F).Byte(u.boy).Str(u.nickName, 61);
        }

        void SitOrStand(RoomState r, Seat p, uint assistant, int desk, int chair, Seat only = null)
        {
            MSG_GR_R_UserSitOrStand pro = new MSG_GR_R_UserSitOrStand
            {
                dwUserID = p.id, bDeskIndex = (byte)desk, bDeskStation = (byte)chair, bUserState = p.state
            };
            pro.header.bMainID = 102;
            pro.header.bAssistantID = assistant;
            foreach (Seat o in r.seats) if (only == null || o == only) Send(o, pro, 0);
        }

        void HandleRoom(Connection c, Wire w, Game g)
        {
            RoomState r = Room(g);
            uint main = w.header.bMainID, assistant = w.header.bAssistantID;
            Seat p = c.state as Seat;
            if (main == 1) return;
            if (main == 100 && assistant == 6) { Logon(c, w, r); return; }
            if (p == null) return;
            Desk d = p.desk >= 0 ? r.desks[p.desk] : null;
            if (main == 102 && assistant == 17) TakeSeat(r, p);
            else if (main == 102 && assistant == 1) { if (d != null && !d.playing) Stand(r, p); }
            else if (main == 150 && assistant == 1) { if (d != null) r.rules.Status(p, d); }
            else if (main == 150 && assistant == 3) Leave(c, r);
            else if (main == 180 && assistant == 1) { if (d != null) Agree(r, d, p); }
            else if (main == 180 && d != null) r.rules.Message(p, d, w);
            else Log("room: no answer for " + main + "/" + assistant);
        }

        void Logon(Connection c, Wire w, RoomState r)
        {
            w.UInt();
            int id = w.Int();
            w.UInt(); w.Int();
            string md5 = w.Str(50);
            Account a = accounts.Find(x => x.id == id);
            if (a == null || a.md5 != md5)
            {
                c.Send(new Wire(100, 3, 0, null));
                return;
            }
            // A player who left in a hand takes the seat back.
            Seat p = r.seats.Find(s => s.account == a);
            bool arrives = p == null;
            if (arrives)
            {
                p = new Seat { id = a.id, nickName = a.nickName, boy = a.boy, account = a, game = r.game };
                r.seats.Add(p);
            }
            p.conn = c;
            p.cut = false;
            c.state = p;
            Log("room " + r.game.name + ": " + a.name + " logs on" + (p.desk >= 0 ? " back at desk " + p.desk : string.Empty));
            c.Send(new Wire(100, 2, 0, x => { x.Int(0).Int(0).Int(0).UInt((uint)r.game.coinLimit).UInt(0).Align(8); User(x, p); }));
            // Two 792-byte records fill a packet's body.
            List<Seat> all = r.seats.ToList();
            for (int first = 0; first < all.Count; first += 2)
            {
                List<Seat> part = all.Skip(first).Take(2).ToList();
                c.Send(new Wire(101, 1, 0, x =>
                {
                    for (int i = 0; i < part.Count; i++) { x.At(20 + 792 * i); User(x, part[i]); }
                    x.At(20 + 792 * part.Count);
                }));
            }
            // The others hear of a newcomer; a player back at a kept seat is told the seat.
            if (arrives) foreach (Seat o in r.seats) if (o != p) Send(o, new Wire(102, 5, 0, x => User(x, p)));
            if (p.desk >= 0) SitOrStand(r, p, 2, p.desk, p.chair, p);
        }

        void TakeSeat(RoomState r, Seat p)
        {
            if (p.desk >= 0 && r.desks[p.desk].playing)
            {
                Send(p, new Wire(102, 8, 60, null));
                return;
            }
            if (p.Coins < r.game.coinLimit)
            {
                Send(p, new Wire(102, 8, 59, null));
                return;
            }
            int old = p.desk;
            if (old >= 0) Stand(r, p);
            // Players join a desk where others play and a chair is free, else an empty desk.
            Desk d = r.desks.FirstOrDefault(x => x.no != old && x.chairs.Contains(null) && x.chairs.Any(s => s != null && !s.Robot))
                ?? r.desks.First(x => x.no != old && x.chairs.All(s => s == null));
            // The stand-in's own players take the other chairs and are ready at once.
            for (int i = 0; i < r.rules.Robots && d.chairs.All(s => s == null || s.Robot) && d.chairs.Count(s => s == null) > 1; i++)
            {
                Seat robot = new Seat { id = nextRobotId++, game = r.game, boy = (byte)(nextRobotId % 2) };
                robot.nickName = "机器人" + robot.id;
                r.seats.Add(robot);
                foreach (Seat o in r.seats) Send(o, new Wire(102, 5, 0, x => User(x, robot)));
                Sit(r, d, robot, Array.LastIndexOf(d.chairs, null));
            }
            Sit(r, d, p, Array.IndexOf(d.chairs, null));
            foreach (Seat s in d.chairs) if (s != null && s.Robot && s.state != 3) Agree(r, d, s);
        }

        void Sit(RoomState r, Desk d, Seat p, int chair)
        {
            d.chairs[chair] = p;
            p.desk = d.no;
            p.chair = chair;
            p.state = 2;
            SitOrStand(r, p, 2, d.no, chair);
        }

        public void Stand(RoomState r, Seat p)
        {
            Desk d = r.desks[p.desk];
            int desk = p.desk, chair = p.chair;
            d.chairs[chair] = null;
            p.desk = p.chair = -1;
            p.state = 0;
            SitOrStand(r, p, 1, desk, chair);
            // A desk the last real player left is cleared of the stand-in's players.
            if (!d.chairs.Any(s => s != null && !s.Robot))
                foreach (Seat robot in d.chairs.Where(s => s != null).ToArray())
                {
                    d.chairs[robot.chair] = null;
                    int rc = robot.chair;
                    robot.desk = robot.chair = -1;
                    robot.state = 0;
                    SitOrStand(r, robot, 1, desk, rc);
                    r.seats.Remove(robot);
                    foreach (Seat o in r.seats) Send(o, new Wire(102, 6, 0, x => x.Int(robot.id)));
                }
        }

        void Agree(RoomState r, Desk d, Seat p)
        {
            if (d.playing) return;
            p.state = 3;
            MSG_GR_RS_UserAgree pro = new MSG_GR_RS_UserAgree { bDeskNO = (byte)d.no, bDeskStation = (byte)p.chair, bAgreeGame = 3 };
            pro.header.bMainID = 103;
            pro.header.bAssistantID = 3;
            foreach (Seat o in r.seats) Send(o, pro, 0);
            Seat[] seated = d.chairs.Where(s => s != null && !s.cut).ToArray();
            if (seated.Length > 1 && seated.Any(s => !s.Robot) && seated.All(s => s.state == 3))
            {
                // Leavers who did not come back before the next hand lose their seats.
                foreach (Seat s in d.chairs.Where(s => s != null && s.cut).ToArray()) Drop(r, s);
                d.playing = true;
                foreach (Seat s in seated) s.state = 20;
                r.rules.Begin(d);
            }
        }

        /// <summary>The hand is over: players back to sitting, robots ready again, leavers gone.</summary>
        public void HandOver(RoomState r, Desk d)
        {
            d.playing = false;
            d.played = true;
            d.hand = null;
            ToDesk(d, () => new Wire(103, 5, (uint)d.no, null));
            foreach (Seat s in d.chairs.Where(s => s != null).ToArray())
            {
                s.state = (byte)(s.cut ? 20 : 2);
                if (s.cut && !r.rules.KeepsLeavers) Drop(r, s);
            }
            foreach (Seat s in d.chairs) if (s != null && s.Robot) Agree(r, d, s);
        }

        void Drop(RoomState r, Seat s)
        {
            Stand(r, s);
            r.seats.Remove(s);
            foreach (Seat o in r.seats) Send(o, new Wire(102, 6, 0, x => x.Int(s.id)));
        }

        void Leave(Connection c, RoomState r)
        {
            Seat p = c.state as Seat;
            if (p == null || p.conn != c) return;
            p.conn = null;
            if (p.desk >= 0 && r.desks[p.desk].playing)
            {
                // Left in a hand: the seat is kept and, after a while, played for until the hand ends.
                p.cut = true;
                Desk d = r.desks[p.desk];
                Log("room " + r.game.name + ": " + p.nickName + " left in a hand");
                Action play = null;
                play = () => { if (p.cut && d.playing) { r.rules.Play(p, d); After(1, play); } };
                After(cutSeconds, play);
                return;
            }
            if (p.desk >= 0) Stand(r, p);
            r.seats.Remove(p);
            foreach (Seat o in r.seats) Send(o, new Wire(102, 6, 0, x => x.Int(p.id)));
        }

        void LeaveRoom(Connection c, Game g) { Leave(c, Room(g)); }

        /// <summary>Runs the action after some real seconds, holding the server's lock.</summary>
        public void After(double seconds, Action a)
        {
            System.Threading.Timer t = null;
            t = new System.Threading.Timer(_ => { lock (sync) a(); t.Dispose(); }, null, (int)(seconds * 1000), System.Threading.Timeout.Infinite);
        }
    }
}
