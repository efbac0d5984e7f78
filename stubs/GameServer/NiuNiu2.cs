// Part of the plain stand-in for the game's servers (see Program.cs): two-player NiuNiu. Each chair
// is asked in turn whether it grabs the bank, the other bets against the banker, both get five
// cards from a shuffled deck, show, and the better bull takes the bet times the hand's multiple.
// Its own players decline the bank, bet the least and show at once.
using System;
using System.Linq;

namespace GameServer
{
    public class NiuNiu2 : Rules
    {
        class Hand
        {
            public int asking, banker = -1;
            public bool[] grabbed;
            public long[] limit, bet;
            public byte[,] cards;
            public bool[] shown;
            public bool dealt;
        }

        static Hand Of(Desk d) { return (Hand)d.hand; }
        int Chairs { get { return room.game.seats; } }

        public override void Begin(Desk d)
        {
            d.hand = new Hand { grabbed = new bool[Chairs], limit = new long[Chairs], bet = new long[Chairs], cards = new byte[Chairs, 5], shown = new bool[Chairs] };
            Ask(d);
        }

        void Ask(Desk d)
        {
            Hand h = Of(d);
            int chair = h.asking;
            server.ToDesk(d, () => new Wire(180, 55, 0, w => w.Byte((byte)chair).Align(4).Int(0).Byte(1).Byte(0).Align(4)));
            if (d.chairs[chair].Robot) Grab(d, chair, false);
        }

        void Grab(Desk d, int chair, bool grab)
        {
            Hand h = Of(d);
            h.grabbed[chair] = grab;
            server.ToDesk(d, () => new Wire(180, 56, 0, w => w.Byte((byte)chair).Align(4).Int(grab ? 1 : 0).Byte(1).Byte(0).Align(4)));
            if (++h.asking < Chairs)
            {
                Ask(d);
                return;
            }
            // The first who grabbed banks; when none did, the last one asked.
            int banker = Array.IndexOf(h.grabbed, true);
            h.banker = banker < 0 ? Chairs - 1 : banker;
            server.ToDesk(d, () => new Wire(180, 57, 0, w => w.Byte((byte)h.banker).Align(4).Int(1).Byte(1).Byte(0).Align(4)));
            long bankerCoins = d.chairs[h.banker].Coins;
            for (int i = 0; i < Chairs; i++)
                if (i != h.banker) h.limit[i] = Math.Min(d.chairs[i].Coins, bankerCoins) / 10 / 5 * 5;
            server.ToDesk(d, () => new Wire(180, 51, 0, w =>
            {
                w.Byte(52).Align(4).Int(0).Align(8);
                foreach (long l in h.limit) w.Long(l);
                for (int i = 0; i < 52; i++) w.Byte(0);
                w.Align(4).Int(h.banker).Int(Chairs).Int(Chairs);
            }));
            for (int i = 0; i < Chairs; i++)
                if (i != h.banker && d.chairs[i].Robot) Bet(d, i, h.limit[i] / 5);
        }

        void Bet(Desk d, int chair, long note)
        {
            Hand h = Of(d);
            // Only the four amounts the client offers are taken; any other becomes the least.
            long unit = h.limit[chair] / 5;
            if (!new[] { unit, unit * 2, unit * 4, unit * 5 }.Contains(note)) note = unit;
            h.bet[chair] = note;
            server.ToDesk(d, () => new Wire(180, 92, 0, w => w.Byte(6).Byte((byte)chair).Align(8).Long(note).Byte(0)));
            for (int i = 0; i < Chairs; i++)
                if (i != h.banker && h.bet[i] == 0) return;
            Deal(d);
        }

        void Deal(Desk d)
        {
            Hand h = Of(d);
            byte[] deck = Cards.Shuffled(false);
            for (int i = 0; i < Chairs; i++)
                for (int j = 0; j < 5; j++) h.cards[i, j] = deck[i * 5 + j];
            h.dealt = true;
            server.ToDesk(d, () => new Wire(180, 52, 0, w =>
            {
                w.Byte(0);
                for (int i = 0; i < Chairs; i++) for (int j = 0; j < 5; j++) w.Byte(h.cards[i, j]);
                for (int i = 0; i < Chairs; i++) w.Byte(5);
            }));
            server.ToDesk(d, () => new Wire(180, 54, 0, null));
            server.ToDesk(d, () => new Wire(180, 59, 0, w => w.Byte((byte)h.banker)));
            for (int i = 0; i < Chairs; i++)
                if (d.chairs[i].Robot) Show(d, i);
        }

        void Show(Desk d, int chair)
        {
            Hand h = Of(d);
            if (h.shown[chair]) return;
            h.shown[chair] = true;
            byte real = (byte)(d.chairs[chair].Robot ? 0 : 1);
            server.ToDesk(d, () => new Wire(180, 101, 0, w => w.Byte(real).Byte((byte)chair)));
            if (h.shown.All(x => x)) End(d);
        }

        void End(Desk d)
        {
            Hand h = Of(d);
            int[] bull = new int[Chairs];
            for (int i = 0; i < Chairs; i++) bull[i] = Cards.Bull(Row(h.cards, i));
            long[] change = new long[8];
            for (int i = 0; i < Chairs; i++)
            {
                if (i == h.banker) continue;
                bool wins = Cards.Beats(Row(h.cards, i), Row(h.cards, h.banker));
                long amount = h.bet[i] * Cards.Times(wins ? bull[i] : bull[h.banker]);
                change[i] += wins ? amount : -amount;
                change[h.banker] -= wins ? amount : -amount;
            }
            server.ToDesk(d, () => new Wire(180, 65, 0, w =>
            {
                for (int i = 0; i < Chairs; i++) w.Int(d.chairs[i].state);
                for (int i = 0; i < Chairs; i++) w.Byte((byte)bull[i]);
                w.Align(8);
                for (int i = 0; i < Chairs; i++) w.Long(change[i]);
                foreach (long c in change) w.Long(c);
                w.Byte((byte)h.banker);
                for (int i = 0; i < Chairs; i++) for (int j = 0; j < 3; j++) w.Byte(0);
                for (int i = 0; i < Chairs; i++) for (int j = 0; j < 10; j++) w.Byte(j < 5 ? h.cards[i, j] : (byte)0);
            }));
            Settle(d, change);
        }

        public static byte[] Row(byte[,] cards, int chair)
        {
            byte[] row = new byte[5];
            for (int j = 0; j < 5; j++) row[j] = cards[chair, j];
            return row;
        }

        public override void Message(Seat p, Desk d, Wire w)
        {
            Hand h = Of(d);
            if (h == null) return;
            uint a = w.header.bAssistantID;
            if (a == 55 && h.banker < 0 && h.asking == p.chair)
            {
                w.Byte();
                w.Skip(4);
                Grab(d, p.chair, w.Int() == 1);
            }
            else if (a == 51 && h.banker >= 0 && !h.dealt && p.chair != h.banker && h.bet[p.chair] == 0)
            {
                w.Byte();
                w.Skip(8);
                Bet(d, p.chair, w.Long());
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
            if (h.banker < 0 && h.asking == p.chair) Grab(d, p.chair, false);
            else if (h.banker >= 0 && !h.dealt && p.chair != h.banker && h.bet[p.chair] == 0) Bet(d, p.chair, h.limit[p.chair] / 5);
            else if (h.dealt) Show(d, p.chair);
        }

        public override void Status(Seat p, Desk d)
        {
            Hand h = Of(d);
            // 0: waiting for ready; 20: grabbing or betting; 22: showing.
            byte station = (byte)(h == null ? 0 : h.dealt ? 22 : 20);
            p.conn.Send(new Wire(150, 1, 0, w => w.Byte(station).Byte(0).Byte(20).Byte(0).Str(string.Empty, 1000)));
            if (station == 0)
            {
                p.conn.Send(new Wire(150, 2, 0, null));
                return;
            }
            const byte left = 15;
            long[] total = new long[Chairs];
            for (int i = 0; i < Chairs; i++) total[i] = h.bet[i];
            if (station == 20)
                p.conn.Send(new Wire(150, 2, 0, w =>
                {
                    w.Byte(1).Byte(0).Byte(left).Byte(left).Byte(52).Byte(0).Byte(left).Byte(left).Byte(0);
                    for (int i = 0; i < Chairs; i++) w.Byte(0);
                    for (int i = 0; i < Chairs * 10; i++) w.Byte(0);
                    for (int i = 0; i < Chairs; i++) w.Byte(0);
                    for (int i = 0; i < Chairs * 10; i++) w.Byte(0);
                    w.Byte((byte)(h.banker < 0 ? 24 : 25)).Byte(0).Byte(0);
                    w.Byte(0).Byte(0).Byte(0).Byte(0).Byte((byte)h.asking).Byte(0).Byte(0).Byte(0);
                    w.Int(0).Int(0);
                    for (int i = 0; i < Chairs; i++) w.Int(i);
                    w.Int(h.asking);
                    for (int i = 0; i < Chairs; i++) w.Int((int)h.bet[i]);
                    w.Byte(0).Byte(0).Byte(0).Byte(0);
                    w.Int(h.banker).Int(0).Int(0).Int(0);
                    foreach (long l in h.limit) w.Long(l);
                    w.Int(0).Int(0);
                    foreach (long t in total) w.Long(t);
                    w.Int(0).Byte(0).Byte(0).Byte(0).Byte(0).Int(0).Int(1);
                }));
            else
                p.conn.Send(new Wire(150, 2, 0, w =>
                {
                    w.Byte(1).Byte(0).Byte(left).Byte(left).Byte(52).Byte(0);
                    for (int i = 0; i < 28; i++) w.Byte(0);
                    w.Byte(0).Byte(left).Byte(left).Byte(0).Byte(0).Byte(0);
                    foreach (long l in h.limit) w.Long(l);
                    w.Int(0).Int(0).Int(0).Int(h.banker).Int(h.banker).Int(h.banker);
                    foreach (long t in total) w.Long(t);
                    foreach (long t in total) w.Long(t);
                    foreach (long t in total) w.Int((int)t);
                    for (int i = 0; i < Chairs; i++) w.Int(i);
                    w.Byte(0).Byte(0).Align(4);
                    w.Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).Int(0).Int(0);
                    for (int i = 0; i < Chairs; i++) w.Int(i);
                    w.Int(h.banker);
                    foreach (long t in total) w.Int((int)t);
                    w.Byte(0).Byte(0).Byte(0).Byte(0);
                    for (int i = 0; i < Chairs; i++) w.Byte(5);
                    for (int i = 0; i < Chairs; i++) for (int j = 0; j < 10; j++) w.Byte(j < 5 ? h.cards[i, j] : (byte)0);
                    for (int i = 0; i < 3; i++) w.Byte(0);
                    for (int i = 0; i < Chairs; i++) w.Byte(0);
                    for (int i = 0; i < Chairs * 10; i++) w.Byte(0);
                    w.Byte(0).Int(0).Byte(0).Byte(0).Align(4).Int(0).Int(1).Int(0);
                }));
        }
    }

    /// <summary>Cards as the client numbers them: suit * 16 + rank, rank 1 to 13 for 2 to 10, J, Q, K, A; jokers 78 and 79.</summary>
    public static class Cards
    {
        static readonly Random random = new Random();

        public static byte[] Shuffled(bool jokers)
        {
            var deck = (from suit in Enumerable.Range(0, 4) from rank in Enumerable.Range(1, 13) select (byte)(suit * 16 + rank)).ToList();
            if (jokers) { deck.Add(78); deck.Add(79); }
            lock (random) return deck.OrderBy(_ => random.Next()).ToArray();
        }

        public static int Points(byte card)
        {
            int rank = card & 15;
            if (card >= 78) return 10;
            return rank == 13 ? 1 : rank <= 9 ? rank + 1 : 10;
        }

        /// <summary>The hand's bull: 0 without three cards making ten, else the other two mod ten, 10 for bull-bull.</summary>
        public static int Bull(byte[] hand)
        {
            int total = hand.Sum(c => Points(c));
            for (int i = 0; i < 5; i++)
                for (int j = i + 1; j < 5; j++)
                {
                    int pair = Points(hand[i]) + Points(hand[j]);
                    if ((total - pair) % 10 == 0) return pair % 10 == 0 ? 10 : pair % 10;
                }
            return 0;
        }

        /// <summary>The multiple a bull pays: bull-bull three, bulls seven to nine two, the rest one.</summary>
        public static int Times(int bull) { return bull == 10 ? 3 : bull >= 7 ? 2 : 1; }

        public static int Top(byte[] hand)
        {
            return hand.Max(c => c >= 78 ? 100 + c : ((c & 15) == 13 ? 1 : (c & 15) + 1) * 4 + (c >> 4));
        }

        /// <summary>A beats b on the bull, and on the highest card when the bulls tie.</summary>
        public static bool Beats(byte[] a, byte[] b)
        {
            int x = Bull(a), y = Bull(b);
            return x != y ? x > y : Top(a) > Top(b);
        }
    }
}
