// Part of the plain stand-in for the game's servers (see Program.cs): four-player NiuNiu. Everyone
// in the hand answers the bank at once: a paid grab (11) beats a grab (1), and the paid grab costs
// the banker RobCost coins; then as in two-player NiuNiu each bets against the banker, shows, and
// the better bull takes the bet times its multiple. A desk keeps one chair free for a second player.
using System;
using System.Linq;

namespace GameServer
{
    public class NiuNiu4 : Rules
    {
        public const int RobCost = 2000;
        const byte Left = 15;

        class Hand
        {
            public bool[] inHand = new bool[4], shown = new bool[4];
            public int[] grab = new int[4];
            public int banker = -1;
            public long[] limit = new long[4], bet = new long[4];
            public byte[,] cards = new byte[4, 5];
            public bool dealt;
        }

        public override int Robots { get { return 2; } }
        static Hand Of(Desk d) { return (Hand)d.hand; }

        public override void Begin(Desk d)
        {
            Hand h = new Hand();
            for (int i = 0; i < 4; i++) { h.inHand[i] = d.chairs[i] != null; h.grab[i] = -1; }
            d.hand = h;
            server.ToDesk(d, () => new Wire(180, 55, 0, w => w.Byte(0).Align(4).Int(0).Byte(1).Byte(0).Align(4)));
            for (int i = 0; i < 4; i++)
                if (h.inHand[i] && d.chairs[i].Robot) Grab(d, i, 0);
        }

        void Grab(Desk d, int chair, int value)
        {
            Hand h = Of(d);
            h.grab[chair] = value == 11 && d.chairs[chair].Coins >= RobCost ? 11 : value == 0 ? 0 : 1;
            server.ToDesk(d, () => new Wire(180, 56, 0, w => w.Byte((byte)chair).Align(4).Int(h.grab[chair]).Byte(1).Byte(0).Align(4)));
            if (Enumerable.Range(0, 4).Any(i => h.inHand[i] && h.grab[i] < 0)) return;
            // The highest grab banks, the first chair among equals; with no grab, the last player.
            int best = h.grab.Max();
            h.banker = best > 0 ? Array.IndexOf(h.grab, best) : Array.FindLastIndex(h.inHand, x => x);
            server.ToDesk(d, () => new Wire(180, 57, 0, w => w.Byte((byte)h.banker).Align(4).Int(best).Byte(1).Byte(0).Align(4)));
            long bankerCoins = d.chairs[h.banker].Coins;
            for (int i = 0; i < 4; i++)
                if (h.inHand[i] && i != h.banker) h.limit[i] = Math.Min(d.chairs[i].Coins, bankerCoins / 3) / 10 / 5 * 5;
            server.ToDesk(d, () => new Wire(180, 51, 0, w =>
            {
                w.Byte(52).Align(4).Int(0).Align(8);
                foreach (long l in h.limit) w.Long(l);
                for (int i = 0; i < 52; i++) w.Byte(0);
                w.Align(4).Int(h.banker).Int(4).Int(h.inHand.Count(x => x)).Byte((byte)h.banker);
            }));
            for (int i = 0; i < 4; i++)
                if (h.inHand[i] && i != h.banker && d.chairs[i].Robot) Bet(d, i, h.limit[i] / 5);
        }

        void Bet(Desk d, int chair, long note)
        {
            Hand h = Of(d);
            long unit = h.limit[chair] / 5;
            if (!new[] { unit, unit * 2, unit * 4, unit * 5 }.Contains(note)) note = unit;
            h.bet[chair] = note;
            byte real = (byte)(d.chairs[chair].Robot ? 0 : 1);
            server.ToDesk(d, () => new Wire(180, 92, 0, w => w.Byte(real).Byte(6).Byte((byte)chair).Align(8).Long(note).Byte(0)));
            if (Enumerable.Range(0, 4).Any(i => h.inHand[i] && i != h.banker && h.bet[i] == 0)) return;
            byte[] deck = Cards.Shuffled(false);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 5; j++) h.cards[i, j] = h.inHand[i] ? deck[i * 5 + j] : (byte)0;
            h.dealt = true;
            server.ToDesk(d, () => new Wire(180, 52, 0, w =>
            {
                w.Byte(0);
                for (int i = 0; i < 4; i++) for (int j = 0; j < 5; j++) w.Byte(h.cards[i, j]);
                for (int i = 0; i < 4; i++) w.Byte((byte)(h.inHand[i] ? 5 : 0));
            }));
            server.ToDesk(d, () => new Wire(180, 54, 0, null));
            server.ToDesk(d, () => new Wire(180, 59, 0, w => w.Byte((byte)h.banker)));
            for (int i = 0; i < 4; i++)
                if (h.inHand[i] && d.chairs[i].Robot) Show(d, i);
        }

        void Show(Desk d, int chair)
        {
            Hand h = Of(d);
            if (h.shown[chair]) return;
            h.shown[chair] = true;
            byte real = (byte)(d.chairs[chair].Robot ? 0 : 1);
            server.ToDesk(d, () => new Wire(180, 101, 0, w => w.Byte(real).Byte((byte)chair)));
            if (Enumerable.Range(0, 4).Any(i => h.inHand[i] && !h.shown[i])) return;

            int[] bull = new int[4];
            long[] change = new long[8];
            for (int i = 0; i < 4; i++)
                if (h.inHand[i]) bull[i] = Cards.Bull(NiuNiu2.Row(h.cards, i));
            for (int i = 0; i < 4; i++)
            {
                if (!h.inHand[i] || i == h.banker) continue;
                bool wins = Cards.Beats(NiuNiu2.Row(h.cards, i), NiuNiu2.Row(h.cards, h.banker));
                long amount = h.bet[i] * Cards.Times(wins ? bull[i] : bull[h.banker]);
                change[i] += wins ? amount : -amount;
                change[h.banker] -= wins ? amount : -amount;
            }
            if (h.grab[h.banker] == 11) change[h.banker] -= RobCost;
            server.ToDesk(d, () => new Wire(180, 65, 0, w =>
            {
                for (int i = 0; i < 4; i++) w.Int(d.chairs[i] == null ? 0 : d.chairs[i].state);
                for (int i = 0; i < 4; i++) w.Byte((byte)bull[i]);
                w.Align(8);
                for (int i = 0; i < 4; i++) w.Long(change[i]);
                foreach (long c in change) w.Long(c);
                w.Byte((byte)h.banker);
                for (int i = 0; i < 12; i++) w.Byte(0);
                for (int i = 0; i < 4; i++) for (int j = 0; j < 10; j++) w.Byte(j < 5 ? h.cards[i, j] : (byte)0);
            }));
            Settle(d, change);
        }

        public override void Message(Seat p, Desk d, Wire w)
        {
            Hand h = Of(d);
            if (h == null || !h.inHand[p.chair]) return;
            uint a = w.header.bAssistantID;
            if (a == 55 && h.banker < 0 && h.grab[p.chair] < 0)
            {
                w.Byte();
                w.Skip(4);
                Grab(d, p.chair, w.Int());
            }
            else if (a == 51 && h.banker >= 0 && !h.dealt && p.chair != h.banker && h.bet[p.chair] == 0)
            {
                w.Byte();
                w.Skip(8);
                long note = w.Long();
                server.Log("room " + room.game.name + ": " + p.id + " bets " + note);
                Bet(d, p.chair, note);
            }
            else if (a == 89 && h.dealt && !h.shown[p.chair])
            {
                w.Byte();
                w.Skip(8);
                w.Long();
                server.Log("room " + room.game.name + ": " + p.id + " shows " + w.Byte() + "," + w.Byte() + "," + w.Byte());
                Show(d, p.chair);
            }
        }

        public override void Play(Seat p, Desk d)
        {
            Hand h = Of(d);
            if (h.banker < 0 && h.grab[p.chair] < 0) Grab(d, p.chair, 0);
            else if (h.banker >= 0 && !h.dealt && p.chair != h.banker && h.bet[p.chair] == 0) Bet(d, p.chair, h.limit[p.chair] / 5);
            else if (h.dealt) Show(d, p.chair);
        }

        public override void Status(Seat p, Desk d)
        {
            Hand h = Of(d);
            // 0: a new desk waits for ready; 25: the last hand is over; 20: bank or bet; 22: showing.
            byte station = (byte)(h == null ? (d.played ? 25 : 0) : h.dealt ? 22 : 20);
            p.conn.Send(new Wire(150, 1, 0, w => w.Byte(station).Byte(0).Byte(20).Byte(0).Str(string.Empty, 1000)));
            if (station == 0)
                p.conn.Send(new Wire(150, 2, 0, w =>
                {
                    w.Byte(1).Byte(0).Byte(Left).Byte(Left).Byte(Left).Byte(Left).Byte(52).Align(4).Int(0).Int(0).Align(8);
                    for (int i = 0; i < 4; i++) w.Long(0);
                    w.Int(0).Int(0).Byte(0).Byte(0).Byte(0).Align(8).Long(0).Int(RobCost);
                }));
            else if (station == 25)
                p.conn.Send(new Wire(150, 2, 0, w => w.Byte(1).Byte(0).Align(4).Int(0).Int(0).Byte(Left).Byte(Left).Byte(52).Byte(Left).Byte(Left)
                    .Align(4).Int(-1).Byte(0).Align(4).Int(0).Byte(0).Byte(0).Int(0).Align(4).Int(RobCost)));
            else if (station == 20)
                p.conn.Send(new Wire(150, 2, 0, w =>
                {
                    w.Byte(1).Byte(0).Byte(Left).Byte(Left).Byte(52).Byte(0).Byte(Left).Byte(Left).Byte(0);
                    for (int i = 0; i < 4; i++) w.Byte(0);
                    for (int i = 0; i < 40; i++) w.Byte(0);
                    for (int i = 0; i < 4; i++) w.Byte(0);
                    for (int i = 0; i < 40; i++) w.Byte(0);
                    w.Byte((byte)(h.banker < 0 ? 23 : 24)).Align(4);
                    for (int i = 0; i < 6; i++) w.Byte(0);
                    w.Align(4).Int(0).Int(0);
                    for (int i = 0; i < 4; i++) w.Int(i);
                    w.Int(0);
                    for (int i = 0; i < 4; i++) w.Int((int)h.bet[i]);
                    w.Byte(0).Align(4).Int(h.banker).Int(0).Int(0).Align(8);
                    foreach (long l in h.limit) w.Long(l);
                    w.Int(0).Align(8);
                    foreach (long b in h.bet) w.Long(b);
                    w.Int(0).Byte(0).Byte(0).Align(4).Int(0).Int(1).Align(4).Int(RobCost);
                }));
            else
                p.conn.Send(new Wire(150, 2, 0, w =>
                {
                    w.Byte(1).Byte(0).Byte(Left).Byte(Left).Byte(52).Byte(0);
                    for (int i = 0; i < 28; i++) w.Byte(0);
                    w.Byte(0).Byte(Left).Byte(Left).Align(8);
                    foreach (long l in h.limit) w.Long(l);
                    w.Int(0).Int(0).Int(0).Int(h.banker).Int(h.banker).Int(h.banker);
                    foreach (long b in h.bet) w.Long(b);
                    foreach (long b in h.bet) w.Int((int)b);
                    foreach (long b in h.bet) w.Int((int)b);
                    for (int i = 0; i < 4; i++) w.Int(i);
                    w.Byte(0).Byte(0).Byte(0).Byte(0);
                    for (int i = 0; i < 6; i++) w.Byte(0);
                    w.Align(4).Int(0).Int(0);
                    for (int i = 0; i < 4; i++) w.Int(i);
                    w.Int(h.banker);
                    foreach (long b in h.bet) w.Int((int)b);
                    w.Byte(0).Byte(0).Byte(0).Byte(0);
                    for (int i = 0; i < 4; i++) w.Byte((byte)(h.inHand[i] ? 5 : 0));
                    for (int i = 0; i < 4; i++) for (int j = 0; j < 10; j++) w.Byte(j < 5 ? h.cards[i, j] : (byte)0);
                    w.Byte(0).Byte(0).Byte(0);
                    for (int i = 0; i < 4; i++) w.Byte(0);
                    for (int i = 0; i < 40; i++) w.Byte(0);
                    w.Align(4).Int(0).Byte(0).Byte(0).Align(4).Int(0).Int(1).Int(RobCost);
                }));
        }
    }
}
