// Part of the plain stand-in for the game's servers (see Program.cs): the hall. It answers each
// request GameHall sends from the accounts it keeps.
using System;
using System.Text;
using cyteLix.Net;
using cyteLix.Net.protcol;

namespace GameServer
{
    public partial class Server
    {
        void HandleHall(Connection c, Wire w)
        {
            uint main = w.header.bMainID, assistant = w.header.bAssistantID;
            if (main == 1) return;                                   // the client's echo answer
            if (main == 100 && assistant == 1) { Login(c, w); return; }
            if (main == 250 && assistant == 1) { Register(c, w); return; }
            if (main == 117 && assistant == 1) { MobileCode(c, w); return; }
            if (c.account == null)
            {
                Log("hall: " + main + "/" + assistant + " before logging in");
                return;
            }
            if (main == 250 && assistant == 3) Version(c, w, 3);
            else if (main == 250 && assistant == 4) Version(c, w, 4);
            else if (main == 101 && assistant == 1) GameList(c);
            else if (main == 101 && assistant == 3) RoomList(c, w);
            else if (main == 121 && assistant == 22) GameCoins(c);
            else Log("hall: no answer for " + main + "/" + assistant);
        }

        void Login(Connection c, Wire w)
        {
            w.UInt();
            string name = w.Str(64);
            w.Str(128);
            string md5 = w.Str(NetConstDefine.PASSWORD_LEN + 2);
            w.Str(64); w.Str(24); w.Str(24); w.Str(64);
            string code = w.Str(8);
            Account a = accounts.Find(x => x.name == name);
            uint fail = 0;
            if (a == null) fail = 2;
            else if (a.md5 != md5) fail = 3;
            else if (a.smsRequired && code.Length == 0)
            {
                Log("hall: " + name + " must log in with an SMS code");
                c.Send(new Wire(100, 11, 0, null));
                return;
            }
            else if (a.smsRequired && code != a.smsCode) fail = 34;
            if (fail != 0)
            {
                Log("hall: login of " + name + " refused, code " + fail);
                c.Send(new Wire(100, 6, fail, null));
                return;
            }
            c.account = a;
            a.hall = c;
            long money = 0;
            foreach (long m in a.coins.Values) money += m;
            Log("hall: " + name + " logged in as " + a.id);
            c.Send(new Wire(100, 5, 0, r => r.Int(a.id).Int(GamePower).Int(0).Int(1).Int(a.id).UInt(0).UInt(0).UInt(0).Byte(a.boy)
                .Str(a.name, 61).Str(string.Empty, 128).Str(a.md5, NetConstDefine.PASSWORD_LEN).Str(a.nickName, 32).Align(8)
                .Long(money).Long(a.bank).Long(0).Int(0).Int(0).Str(string.Empty, 128).Str(string.Empty, 20).Str(string.Empty, 36).Str(a.phone, 50)
                .At(1188).Int(a.locked ? 1 : 0)));
        }

        void Register(Connection c, Wire w)
        {
            MSG_GP_RS_MobileRegister pro = new MSG_GP_RS_MobileRegister();
            pro.UnPack(w.bytes);
            if (accounts.Exists(a => a.name == pro.szName))
            {
                Log("hall: register " + pro.szName + " refused, the account exists");
                c.Send(pro, 2);
                return;
            }
            Account added = new Account { id = nextUserId++, name = pro.szName, nickName = pro.szNickName, md5 = pro.szMD5Pass, bankMd5 = pro.szMD5Pass, phone = pro.szPhoneNum };
            foreach (Game g in games) added.coins[g.id] = 0;
            accounts.Add(added);
            pro.iUserID = added.id;
            Log("hall: registered " + added.name + " as " + added.id);
            c.Send(pro, 1);
        }

        void MobileCode(Connection c, Wire w)
        {
            string name = w.Str(61);
            Account a = accounts.Find(x => x.name == name || x.nickName == name);
            if (a == null) return;
            a.smsCode = new Random().Next(100000, 1000000).ToString();
            // There is no SMS gateway here: the code is only written to this log.
            Log("hall: SMS code for " + a.name + ": " + a.smsCode);
        }

        void Version(Connection c, Wire w, uint assistant)
        {
            int type = w.Int();
            c.Send(new Wire(250, assistant, 0, r =>
            {
                r.Int(type).Str(version, 20);
                if (assistant == 4) r.Int(GamePower);
            }));
        }

        void GameList(Connection c)
        {
            c.Send(new Wire(101, 1, 0, r => r.UInt(80).UInt(1).UInt(1).Str("牛牛", 61).Align(4).UInt(0)));
            c.Send(new Wire(101, 2, 0, r =>
            {
                for (int i = 0; i < games.Count; i++)
                    r.At(20 + 148 * i).Align(4).UInt(148).UInt(2).UInt(1).UInt(games[i].id).Str(games[i].name, 61).Str(string.Empty, 61).Align(4).UInt(0).Byte(0);
                r.At(20 + 148 * games.Count);
            }));
        }

        void RoomList(Connection c, Wire w)
        {
            uint kind = w.UInt(), nameId = w.UInt();
            Game g = GameById(nameId);
            if (g == null)
            {
                c.Send(new Wire(101, 3, 10, r => r.UInt(kind).UInt(nameId)));
                return;
            }
            byte[] table = new byte[31];
            byte[] text = Encoding.UTF8.GetBytes(g.table);
            Array.Copy(text, table, text.Length);
            int people = Seated(g);
            // One room a game; the last packet of a list carries handle code 10.
            c.Send(new Wire(101, 3, 10, r =>
            {
                r.UInt(kind).UInt(nameId);
                r.UInt(240).UInt(3).UInt(0).UInt(kind).UInt(g.id).UInt(g.roomId).UInt((uint)people).UInt((uint)g.seats).UInt(DeskCount).UInt((uint)g.port)
                    .Str(roomIP, 25).Str(g.roomName, 61).Align(4).Int(0).Int(0).UInt(0).UInt(0).Byte(0).Align(4).Int(0).Align(8).Long(0).Long(0).Int(0)
                    .Align(8).Long(g.coinLimit).Long(0).UInt(0);
                foreach (byte b in table) r.Byte(b);
                r.Byte(0).Align(4).UInt(0).Int(-1).At(28 + 240);
            }));
        }

        void GameCoins(Connection c)
        {
            foreach (Game g in games)
            {
                long money = c.account.coins[g.id];
                c.Send(new Wire(121, 22, 0, r => r.Int((int)g.id).Str(g.name, 30).Align(8).Long(money)));
            }
        }
    }
}
