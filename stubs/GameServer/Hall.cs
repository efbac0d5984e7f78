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
            if (main == MAIN_ID.MAIN_MOBILE && assistant == 1) { Register(c, w); return; }
            if (main == 117 && assistant == 1) { MobileCode(c, w); return; }
            if (c.account == null)
            {
                Log("hall: " + main + "/" + assistant + " before logging in");
                return;
            }
            if (main == MAIN_ID.MAIN_MOBILE && assistant == 3) Version(c, w, 3);
            else if (main == MAIN_ID.MAIN_MOBILE && assistant == 4) Version(c, w, 4);
            else if (main == MAIN_ID.MAIN_HALL_INFO && assistant == 1) GameList(c);
            else if (main == MAIN_ID.MAIN_HALL_INFO && assistant == 3) RoomList(c, w);
            else if (main == MAIN_ID.MAIN_MONEY && assistant == 22) GameCoins(c);
            else if (main == MAIN_ID.MAIN_MONEY && assistant == 21) OpenSafeBox(c);
            else if (main == MAIN_ID.MAIN_MONEY && assistant == 23) BankGetOrSave(c, w);
            else if (main == MAIN_ID.MAIN_MONEY && assistant == 24) SendMoney(c, w);
            else if (main == MAIN_ID.MAIN_MONEY && assistant == 28) ChangeSafeBoxPassword(c, w);
            else if (main == 115 && assistant == 3) ChangePassword(c, w);
            else if (main == 115 && assistant == 10) NameById(c, w);
            else if (main == MAIN_ID.MAIN_PHONE && assistant == 1) LockPhone(c, w);
            else Log("hall: no answer for " + main + "/" + assistant);
        }

        void Login(Connection c, Wire w)
        {
            w.UInt();
            string name = w.Str(64);
            w.Str(128);
            string md5 = w.Str(NetConstDefine.PASSWORD_LEN + 2);
            string machine = w.Str(64);
            w.Str(24); w.Str(24); w.Str(64);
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
            else if (a.locked && a.machine != machine)
            {
                Log("hall: " + name + " is locked to another machine");
                c.Send(new Wire(100, 8, 0, null));
                return;
            }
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
            c.Send(new Wire(MAIN_ID.MAIN_MOBILE, assistant, 0, r =>
            {
                r.Int(type).Str(version, 20);
                if (assistant == 4) r.Int(GamePower);
            }));
        }

        void GameList(Connection c)
        {
            SendNotice(c);
            c.Send(new Wire(MAIN_ID.MAIN_HALL_INFO, 1, 0, r => r.UInt(80).UInt(1).UInt(1).Str("牛牛", 61).Align(4).UInt(0)));
            c.Send(new Wire(MAIN_ID.MAIN_HALL_INFO, 2, 0, r =>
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
                c.Send(new Wire(MAIN_ID.MAIN_HALL_INFO, 3, 10, r => r.UInt(kind).UInt(nameId)));
                return;
            }
            byte[] table = new byte[31];
            byte[] text = Encoding.UTF8.GetBytes(g.table);
            Array.Copy(text, table, text.Length);
            int people = Seated(g);
            // One room a game; the last packet of a list carries handle code 10.
            c.Send(new Wire(MAIN_ID.MAIN_HALL_INFO, 3, 10, r =>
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
                c.Send(new Wire(MAIN_ID.MAIN_MONEY, 22, 0, r => r.Int((int)g.id).Str(g.name, 30).Align(8).Long(money)));
            }
        }
    

        void SendNotice(Connection c)
        {
            c.Send(new Wire(107, 3, 0, r => r.Int(c.account.id).Int(0).Str(notice, 256)));
        }

        /// <summary>Sets the system notice and sends it to every player in the hall.</summary>
        public void Notice(string text)
        {
            lock (sync)
            {
                notice = text;
                foreach (Account a in accounts)
                    if (a.hall != null) SendNotice(a.hall);
            }
        }

        void OpenSafeBox(Connection c)
        {
            Account a = c.account;
            c.Send(new Wire(MAIN_ID.MAIN_MONEY, 21, 0, r =>
            {
                r.Int(a.id).Align(8).Long(a.bank).Long(0).Long(0).Int(1);
                for (int i = 0; i < NetConstDefine.PASSWORD_LEN; i++) r.Byte(0);
                r.Align(4).Int(0).Int(0).Byte(1).Align(8).Long(0).Int(0).Align(8).Long(0).Byte(0).Align(8).Long(0).Long(0);
                for (int i = 0; i < 6; i++) r.Double(TransferTax);
            }));
        }

        // operate_type 1 takes coins out of the safe box into the game, 2 puts them back.
        void BankGetOrSave(Connection c, Wire w)
        {
            MSG_GP_RS_BankGetOrSave pro = new MSG_GP_RS_BankGetOrSave();
            pro.UnPack(w.bytes);
            Account a = c.account;
            Game g = GameById((uint)pro.game_id);
            uint code = 0;
            if (g == null || pro.money <= 0) code = (uint)SituationType.ST_NOT_ENOUGH_MONEY;
            else if (pro.operate_type == 1 && pro.szMD5Pass != a.bankMd5) code = (uint)SituationType.ST_NOT_SAME_PASSWORD;
            else if (pro.operate_type == 1 && a.bank < pro.money) code = (uint)SituationType.ST_NOT_ENOUGH_MONEY;
            else if (pro.operate_type == 2 && a.coins[g.id] < pro.money) code = (uint)SituationType.ST_NOT_ENOUGH_MONEY;
            else
            {
                long move = pro.operate_type == 1 ? pro.money : -pro.money;
                a.bank -= move;
                a.coins[g.id] += move;
            }
            Log("hall: " + a.name + (pro.operate_type == 1 ? " takes " : " saves ") + pro.money + ", code " + code);
            c.Send(pro, code);
        }

        void SendMoney(Connection c, Wire w)
        {
            MSG_GP_RS_SendOrGetMoney pro = new MSG_GP_RS_SendOrGetMoney();
            pro.UnPack(w.bytes);
            Account a = c.account, to = accounts.Find(x => x.id == pro.destUserID);
            uint code = 2;
            if (to == null || to == a) code = (uint)SituationType.ST_TRANSFER_NOTFIND;
            else if (pro.szMD5Pass != a.bankMd5) code = (uint)SituationType.ST_TRANSFER_PASSWORD;
            else if (pro.i64Money <= 0) code = (uint)SituationType.ST_TRANSFER_LIMIT_MONEY;
            else if (a.bank < pro.i64Money) code = (uint)SituationType.ST_TRANSFER_LIMIT_NOTENOUGH_MONEY;
            if (code == 2)
            {
                pro.i64ActualTransfer = pro.i64Money - (long)(pro.i64Money * TransferTax);
                a.bank -= pro.i64Money;
                to.bank += pro.i64ActualTransfer;
                pro.szNickName = a.nickName;
                pro.szDestNickName = to.nickName;
                pro.header.bMainID = 111;
                pro.header.bAssistantID = 6;
                if (to.hall != null) to.hall.Send(pro, 0);
            }
            Log("hall: " + a.name + " sends " + pro.i64Money + " to " + pro.destUserID + ", code " + code);
            pro.header.bMainID = MAIN_ID.MAIN_MONEY;
            pro.header.bAssistantID = 24;
            c.Send(pro, code);
        }

        void NameById(Connection c, Wire w)
        {
            MSG_GP_RS_GetNameByID pro = new MSG_GP_RS_GetNameByID();
            pro.UnPack(w.bytes);
            Account a = accounts.Find(x => x.id == pro.user_id);
            pro.user_id = a == null ? 0 : a.id;
            pro.nickname = a == null ? string.Empty : a.nickName;
            c.Send(pro, 0);
        }

        void ChangePassword(Connection c, Wire w)
        {
            w.Int();
            w.Str(24);
            string old = w.Str(80), md5 = w.Str(80);
            bool ok = old == c.account.md5;
            if (ok) c.account.md5 = md5;
            c.Send(new Wire(115, 3, ok ? 1u : 2u, null));
        }

        void ChangeSafeBoxPassword(Connection c, Wire w)
        {
            w.Int();
            string old = w.Str(50), md5 = w.Str(50);
            bool ok = old == c.account.bankMd5;
            if (ok) c.account.bankMd5 = md5;
            c.Send(new Wire(MAIN_ID.MAIN_MONEY, 28, ok ? 1u : 2u, null));
        }

        // 1 locks the account to the machine the request names and answers 15; 0 unlocks, 17.
        void LockPhone(Connection c, Wire w)
        {
            w.UInt();
            uint type = w.UInt();
            string machine = w.Str(64);
            Account a = c.account;
            a.locked = type == 1;
            a.machine = a.locked ? machine : null;
            c.Send(new Wire(MAIN_ID.MAIN_PHONE, 1, 0, r => r.UInt((uint)a.id).UInt(type).UInt(a.locked ? 15u : 17u)));
        }
    }
}
