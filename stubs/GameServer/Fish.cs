// Part of the plain stand-in for the game's servers (see Program.cs): the fishing room. Every
// fishSeconds it sends each desk with players a few fish (ids, kinds from fishKinds, straight or
// curved paths across the 1366x768 field), and every TideTicks of those a tide of one of the
// scenes' formations instead; it echoes fire, takes its cost from the seat's score and
// decides catches from the bullet and the fish: a fish needs 1 + kind/10 hits and pays its multiple
// times the bullet. A caught bomb (kinds 21, 22, 23 and 31 up) goes back to its catcher, who names
// the fish it covers. Catching kind 17 gives the power cannon for powerSeconds. Scores are
// exchanged from coins and settled back 1:1; tasks count the kills of each kind.
using System;
using System.Collections.Generic;
using System.Linq;
using cyteLix.Net;

namespace GameServer
{
    public class FishRoom : Rules
    {
        public static readonly int[] Formation = { 210, 214, 242, 64, 236 };
        const int Tasks = 21, TideTicks = 30;

        class FishSeat
        {
            public long score, exchanged;
            public int bullet;
            public int[] kills = new int[40];
            public bool[] claimed = new bool[Tasks];
        }

        class Swimmer
        {
            public int kind, hits;
            public DateTime born;
        }

        class Pond
        {
            public readonly Dictionary<int, Swimmer> fish = new Dictionary<int, Swimmer>();
            public readonly Dictionary<int, Seat> bombs = new Dictionary<int, Seat>();
            public DateTime quietUntil;
            public int ticks;
        }

        readonly Dictionary<Seat, FishSeat> scores = new Dictionary<Seat, FishSeat>();
        readonly Dictionary<Desk, Pond> ponds = new Dictionary<Desk, Pond>();
        readonly Random random = new Random();
        int nextFish = 1;
        bool ticking;

        public override int Robots { get { return 0; } }
        public override void Begin(Desk d) { }

        public static int Multiple(int kind) { return kind + 2; }
        public static int Hits(int kind) { return 1 + kind / 10; }
        static bool Bomb(int kind) { return kind == (int)FishKind.FISHKIND_21 || kind == (int)FishKind.FISHKIND_22 || kind == (int)FishKind.FISHKIND_23 || kind >= 30; }

        FishSeat Of(Seat p)
        {
            FishSeat s;
            if (!scores.TryGetValue(p, out s)) scores[p] = s = new FishSeat();
            return s;
        }

        Pond Of(Desk d)
        {
            Pond p;
            if (!ponds.TryGetValue(d, out p)) ponds[d] = p = new Pond();
            if (!ticking)
            {
                ticking = true;
                server.After(server.fishSeconds, Tick);
            }
            return p;
        }

        void Tick()
        {
            if (server.stopped) return;
            foreach (Desk d in room.desks)
            {
                if (!d.chairs.Any(s => s != null && s.Human) || !ponds.ContainsKey(d) || DateTime.UtcNow < ponds[d].quietUntil) continue;
                if (++ponds[d].ticks % TideTicks == 0)
                {
                    Tide(d, random.Next(Formation.Length));
                    continue;
                }
                foreach (int id in ponds[d].fish.Where(f => DateTime.UtcNow - f.Value.born > TimeSpan.FromMinutes(1)).Select(f => f.Key).ToList()) ponds[d].fish.Remove(id);
                for (int i = 0; i < 2; i++) SendFish(d, server.fishKinds[random.Next(server.fishKinds.Length)]);
            }
            server.After(server.fishSeconds, Tick);
        }

        /// <summary>Sends the desk one fish of the kind across the field (180/122) and returns its id.</summary>
        public int SendFish(Desk d, int kind)
        {
            int id = nextFish++;
            Of(d).fish[id] = new Swimmer { kind = kind, born = DateTime.UtcNow };
            bool curve = random.Next(2) == 1, leftward = random.Next(2) == 1;
            float y0 = random.Next(150, 620), y1 = random.Next(150, 620);
            float[] xs = curve ? new float[] { -150, 450, 900, 1516 } : new float[] { -150, 1516 };
            float[] ys = curve ? new float[] { y0, random.Next(100, 670), random.Next(100, 670), y1 } : new float[] { y0, y1 };
            if (leftward) { Array.Reverse(xs); Array.Reverse(ys); }
            server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_FISH_TRACE, 0, w =>
            {
                for (int j = 0; j < 5; j++) w.Float(j < xs.Length ? xs[j] : 0).Float(j < ys.Length ? ys[j] : 0);
                w.Int(xs.Length).Int(kind).Int(id).Int(curve ? 1 : 0);
            }));
            return id;
        }

        /// <summary>Turns the desk's fish into a formation of the scene (180/131); new fish wait a while.</summary>
        public void Tide(Desk d, int scene)
        {
            Pond pond = Of(d);
            pond.fish.Clear();
            pond.bombs.Clear();
            pond.quietUntil = DateTime.UtcNow.AddSeconds(server.fishSeconds * 10);
            int count = Formation[scene];
            int[] ids = new int[count], kinds = new int[count];
            for (int i = 0; i < count; i++)
            {
                ids[i] = nextFish++;
                kinds[i] = i < count - 1 ? i % 10 : 19;
                pond.fish[ids[i]] = new Swimmer { kind = kinds[i], born = DateTime.UtcNow };
            }
            server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_SWITCH_SCENE, 0, w =>
            {
                w.Int(scene).Int(count);
                for (int i = 0; i < 300; i++) w.Byte((byte)(i < count ? kinds[i] : 0));
                for (int i = 0; i < 300; i++) w.Int(i < count ? ids[i] : 0);
            }));
        }

        public override void Status(Seat p, Desk d)
        {
            Of(d);
            Wire config = new Wire(PMessageID.MDM_GR_GAME_MESSAGE_1, PMessageID.MSG_GR_R_CALLBACK_STATION, 0, w =>
            {
                w.Int(1).Int(1).Int(server.exchangeCount).Int(server.minBullet).Int(server.minBullet * 100).Int(200).Int(300);
                for (int k = 0; k < FishGameBaseHandler.MAXFISHCOUNT; k++) w.Int(Multiple(k));
                w.Int(300).Int(300).Int(300);
                for (int k = 0; k < FishGameBaseHandler.MAXFISHCOUNT; k++) w.Int(k < 20 ? 4 : 2);
                for (int k = 0; k < 3 * FishGameBaseHandler.MAXFISHCOUNT; k++) w.Int(100);
                for (int k = 0; k < FishGameBaseHandler.BULLETCOUNT; k++) w.Int(20);
                for (int k = 0; k < FishGameBaseHandler.BULLETCOUNT; k++) w.Int(40);
                w.Int(1);
                for (int k = 0; k < FishGameBaseHandler.PLAYERCOUNT; k++) w.Long(0);
                for (int k = 0; k < FishGameBaseHandler.PLAYERCOUNT; k++) w.Long(d.chairs[k] == null ? 0 : Of(d.chairs[k]).score);
                for (int k = 0; k < FishGameBaseHandler.PLAYERCOUNT; k++) w.Long(0);
                for (int k = 0; k < FishGameBaseHandler.PLAYERCOUNT; k++) w.Long(0);
                for (int k = 0; k < FishGameBaseHandler.MAXBUYBULLETTYPE; k++) w.Int(server.exchangeCount).Int(server.exchangeCount);
                w.Byte(0);
            });
            p.conn.Send(config);
        }

        public override void Message(Seat p, Desk d, Wire w)
        {
            Pond pond = Of(d);
            FishSeat me = Of(p);
            short chair = (short)p.chair;
            switch (w.header.bAssistantID)
            {
                case 111:   // 兑换鱼币: the check code is worked out as the client does
                    {
                        byte kind = w.Byte();
                        long time = w.Long(), check = w.Long();
                        if (check != time + (p.chair + 2015) * 37 + 20150827)
                        {
                            server.Log("room " + room.game.name + ": " + p.id + " sent an exchange with a wrong check");
                            return;
                        }
                        long amount = Math.Min(kind == (byte)BuyBulletKind.All ? p.Coins : server.exchangeCount, p.Coins);
                        p.Coins -= amount;
                        me.score += amount;
                        me.exchanged += amount;
                        server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_EXCHANGE_FISHSCORE, 0, x => x.Short(chair).Long(amount).Long(me.exchanged)));
                        return;
                    }
                case 112:   // 开火
                    {
                        int kind = w.Int();
                        float radian = w.Float();
                        int mul = w.Int(), lockFish = w.Int();
                        if (mul <= 0 || me.score < mul) return;
                        me.score -= mul;
                        int bullet = ++me.bullet;
                        int rand = random.Next(100);
                        server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_USER_FIRE, 0, x => x.Int(kind).Int(bullet).Short(chair).Short(0).Float(radian).Int(mul).Int(lockFish).Long(-mul).Int(rand)));
                        return;
                    }
                case 113:   // 击中鱼
                    {
                        w.Short();
                        int id = w.Int();
                        w.Int(); w.Int();
                        int mul = w.Int();
                        Swimmer fish;
                        if (!pond.fish.TryGetValue(id, out fish) || ++fish.hits < Hits(fish.kind)) return;
                        pond.fish.Remove(id);
                        me.kills[fish.kind]++;
                        if (Bomb(fish.kind))
                        {
                            pond.bombs[id] = p;
                            pond.fish[id] = fish;
                            server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_CATCH_RANGE_FISH, 0, x => x.Short(chair).Int(id).Int(mul)));
                            return;
                        }
                        long gain = (long)Multiple(fish.kind) * mul;
                        me.score += gain;
                        bool ion = fish.kind == (int)FishKind.FISHKIND_17;
                        server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_CATCH_FISH, 0, x => x.Short(chair).Int(id).Int(fish.kind).Byte((byte)(ion ? 1 : 0)).Long(gain)));
                        if (ion) server.After(server.powerSeconds, () => server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_POWER_STATE_OUT, 0, x => x.Short(chair))));
                        return;
                    }
                case 114:   // 炸弹波及的鱼
                    {
                        w.Short();
                        int mul = w.Int(), id = w.Int(), count = w.Int();
                        Seat owner;
                        if (!pond.bombs.TryGetValue(id, out owner) || owner != p) return;
                        pond.bombs.Remove(id);
                        long gain = (long)Multiple(pond.fish[id].kind) * mul;
                        pond.fish.Remove(id);
                        List<int> caught = new List<int>();
                        for (int i = 0; i < Math.Min(count, FishGameBaseHandler.MAXCATCHFISHCOUNT); i++)
                        {
                            int other = w.Int();
                            Swimmer fish;
                            if (!pond.fish.TryGetValue(other, out fish)) continue;
                            pond.fish.Remove(other);
                            me.kills[fish.kind]++;
                            gain += (long)Multiple(fish.kind) * mul;
                            caught.Add(other);
                        }
                        me.score += gain;
                        server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_CATCH_RANGE_FISH_RESULT, 0, x =>
                        {
                            x.Short(chair).Int(id).Long(gain).Int(caught.Count);
                            for (int i = 0; i < FishGameBaseHandler.MAXCATCHFISHCOUNT; i++) x.Int(i < caught.Count ? caught[i] : 0);
                        }));
                        return;
                    }
                case 122:   // 结算: the score goes back to coins
                    {
                        long settled = me.score;
                        p.Coins += settled;
                        me.score = 0;
                        server.ToDesk(d, () => new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_ACCOUNT, 0, x => x.Short(chair).Long(0).Long(settled)));
                        return;
                    }
                case 123:   // 任务进度
                    server.Send(p, new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_TASK_PROGRESS, 0, x =>
                    {
                        x.Short(chair);
                        for (int i = 0; i < Tasks; i++) x.Int(i).Int(i + 1).Int(Math.Min(me.kills[i], i + 1)).Int(100 * (i + 1)).Byte((byte)(me.claimed[i] ? 1 : 0));
                    }));
                    return;
                case 124:   // 领取全部已完成任务的奖励
                    {
                        int prize = 0;
                        for (int i = 0; i < Tasks; i++)
                            if (!me.claimed[i] && me.kills[i] >= i + 1) { me.claimed[i] = true; prize += 100 * (i + 1); }
                        me.score += prize;
                        server.Send(p, new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_TASK_PRIZE, 0, x => { x.Int(prize > 0 ? 0 : 1); for (int i = 0; i < FishGameBaseHandler.MAXMESSAGELEN; i++) x.Byte(0); x.Short(chair).Int(prize); }));
                        return;
                    }
                case 126:   // 领取一个任务的奖励
                    {
                        w.Short();
                        short task = w.Short();
                        bool ok = task >= 0 && task < Tasks && !me.claimed[task] && me.kills[task] >= task + 1;
                        int prize = ok ? 100 * (task + 1) : 0;
                        if (ok) { me.claimed[task] = true; me.score += prize; }
                        server.Send(p, new Wire(PMessageID.C_BEHAVIOR_ID, PMessageID.MSG_GR_R_SINGLE_TASK_PRIZE, 0, x => { x.Int(ok ? 0 : 1); for (int i = 0; i < FishGameBaseHandler.MAXMESSAGELEN; i++) x.Byte(0); x.Short(chair).Short(task).Int(prize); }));
                        return;
                    }
            }
        }
    }
}
