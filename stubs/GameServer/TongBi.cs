// Part of the plain stand-in for the game's servers (see Program.cs): TongBi NiuNiu for six. There
// is no banker: everyone in the hand gets five cards from a deck with both jokers (a joker stands
// for any card), shows, and the best hand takes from each other hand the base stake times its own
// multiple. Dealing lasts the server's dealSeconds; the stand-in's players show when it is over. Players may
// hand their hand to auto-play (180/66), which is echoed to the table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class TongBi : Rules
    {
        public const int BaseStake = 100;

        class Hand
        {
            public bool[] inHand = new bool[6], shown = new bool[6];
            public byte[,] cards = new byte[6, 5];
            public byte[,] down = new byte[6, 5];
            public int[] shape = new int[6];
            public DateTime dealt;
            public bool showing;
        }

        readonly Dictionary<Seat, bool> auto = new Dictionary<Seat, bool>();

        public override int Robots { get { return 4; } }
        public override bool KeepsLeavers { get { return true; } }
        static Hand Of(Desk d) { return (Hand)d.hand; }

        public override void Begin(Desk d)
        {
            Hand h = new Hand();
            for (int i = 0; i < 6; i++) h.inHand[i] = d.chairs[i] != null;
            byte[] deck = Cards.Shuffled(true);
            for (int i = 0; i < 6; i++)
                if (h.inHand[i])
                {
                    byte[] hand = deck.Skip(i * 5).Take(5).ToArray();
                    for (int j = 0; j < 5; j++) h.cards[i, j] = hand[j];
                    byte[] baseCards;
                    h.shape[i] = Best(hand, out baseCards);
                    for (int j = 0; j < 3; j++) h.down[i, j] = baseCards[j];
                }
            h.dealt = DateTime.UtcNow;
            d.hand = h;
            int count = h.inHand.Count(x => x), real = d.chairs.Count(s => s != null && !s.Robot);
            server.ToDesk(d, () => new Wire(180, 51, 0, w => { w.Int(count).Int(real); foreach (bool b in h.inHand) w.Byte((byte)(b ? 1 : 0)); }));
            server.ToDesk(d, () => new Wire(180, 52, 0, w =>
            {
                for (int i = 0; i < 6; i++) for (int j = 0; j < 5; j++) w.Byte(h.cards[i, j]);
                w.Align(4);
                foreach (bool b in h.inHand) w.Int(b ? 5 : 0);
            }));
            server.After(server.dealSeconds, () =>
            {
                if (d.hand != h) return;
                h.showing = true;
                for (int i = 0; i < 6; i++)
                    if (h.inHand[i] && d.chairs[i].Robot) Show(d, i);
            });
        }

        /// <summary>The best bull a hand makes, a joker taking whatever value helps most, and the three cards that make ten.</summary>
        public static int Best(byte[] hand, out byte[] baseCards)
        {
            int best = 0;
            baseCards = new byte[3];
            int[] jokers = Enumerable.Range(0, 5).Where(i => hand[i] >= 78).ToArray();
            int tries = (int)Math.Pow(10, jokers.Length);
            for (int t = 0; t < tries; t++)
            {
                int[] points = hand.Select(c => Cards.Points(c)).ToArray();
                for (int k = 0, v = t; k < jokers.Length; k++, v /= 10) points[jokers[k]] = v % 10 + 1;
                for (int i = 0; i < 5; i++)
                    for (int j = i + 1; j < 5; j++)
                        for (int k = j + 1; k < 5; k++)
                        {
                            if ((points[i] + points[j] + points[k]) % 10 != 0) continue;
                            int rest = (points.Sum() - points[i] - points[j] - points[k]) % 10;
                            int bull = rest == 0 ? 10 : rest;
                            if (bull > best) { best = bull; baseCards = new[] { hand[i], hand[j], hand[k] }; }
                        }
            }
            return best;
        }

        void Show(Desk d, int chair)
        {
            Hand h = Of(d);
            if (h.shown[chair]) return;
            h.shown[chair] = true;
            byte real = (byte)(d.chairs[chair].Robot ? 2 : 1);
            server.ToDesk(d, () => new Wire(180, 53, 0, w =>
            {
                w.Byte((byte)chair);
                for (int j = 0; j < 5; j++) w.Byte(h.down[chair, j]);
                w.Byte((byte)h.shape[chair]).Byte(real);
            }));
            if (Enumerable.Range(0, 6).Any(i => h.inHand[i] && !h.shown[i])) return;

            int winner = -1;
            for (int i = 0; i < 6; i++)
                if (h.inHand[i] && (winner < 0 || Beats(h, i, winner))) winner = i;
            long[] change = new long[6];
            for (int i = 0; i < 6; i++)
            {
                if (!h.inHand[i] || i == winner) continue;
                long pay = BaseStake * Cards.Times(h.shape[winner]);
                change[i] -= pay;
                change[winner] += pay;
            }
            server.ToDesk(d, () => new Wire(180, 65, 0, w =>
            {
                foreach (int s in h.shape) w.Int(s);
                for (int i = 0; i < 6; i++) for (int j = 0; j < 5; j++) w.Byte(h.down[i, j]);
                for (int i = 0; i < 6; i++) for (int j = 0; j < 5; j++) w.Byte(h.cards[i, j]);
                w.Align(8);
                foreach (long c in change) w.Long(c);
                w.Byte((byte)h.shape.Count(s => s > 0));
                foreach (int s in h.shape) w.Byte((byte)(s > 0 ? 1 : 0));
            }));
            Settle(d, change);
        }

        // The better shape wins, and the highest card when the shapes tie.
        static bool Beats(Hand h, int a, int b)
        {
            if (h.shape[a] != h.shape[b]) return h.shape[a] > h.shape[b];
            return Cards.Top(NiuNiu2.Row(h.cards, a)) > Cards.Top(NiuNiu2.Row(h.cards, b));
        }

        public override void Message(Seat p, Desk d, Wire w)
        {
            uint a = w.header.bAssistantID;
            if (a == 66)
            {
                w.Byte();
                byte on = w.Byte();
                auto[p] = on != 0;
                server.ToDesk(d, () => new Wire(180, 66, 0, x => x.Byte((byte)p.chair).Byte(on)));
                return;
            }
            Hand h = Of(d);
            if (a == 53 && h != null && h.inHand[p.chair] && !h.shown[p.chair])
            {
                w.Byte();
                byte[] down = new byte[5];
                for (int j = 0; j < 5; j++) down[j] = w.Byte();
                server.Log("room " + room.game.name + ": " + p.id + " shows " + down[0] + "," + down[1] + "," + down[2] + " as " + w.Byte());
                Show(d, p.chair);
            }
        }

        public override void Play(Seat p, Desk d)
        {
            Hand h = Of(d);
            if (h.inHand[p.chair]) Show(d, p.chair);
        }

        public override void Status(Seat p, Desk d)
        {
            Hand h = Of(d);
            // 1: waiting for ready; 20: dealing; 22: showing; 23: the last hand is over.
            byte station = (byte)(h == null ? (d.played ? 23 : 1) : h.showing || DateTime.UtcNow - h.dealt > TimeSpan.FromSeconds(server.dealSeconds) ? 22 : 20);
            Action<Wire> table = w =>
            {
                w.Byte(station).Align(4).Int(0).Int(0);
                for (int i = 0; i < 6; i++) w.Byte((byte)(h != null ? (h.inHand[i] ? 1 : 0) : (d.chairs[i] != null && d.played ? 1 : 0)));
                for (int i = 0; i < 6; i++) w.Byte((byte)(h != null && h.shown[i] ? 1 : 0));
                for (int i = 0; i < 6; i++) w.Byte((byte)(d.chairs[i] != null && auto.ContainsKey(d.chairs[i]) && auto[d.chairs[i]] ? 1 : 0));
                w.Align(4);
                for (int i = 0; i < 6; i++) w.Int(0);
            };
            Action<Wire> init = w => w.Int(BaseStake).Byte(15).Byte(26).Byte(15).Byte(15).Align(4).UInt(0).Byte(54);
            p.conn.Send(new Wire(150, 1, 0, table));
            p.conn.Send(new Wire(150, 2, 0, w =>
            {
                table(w);
                init(w);
                if (station != 20 && station != 22) return;
                w.Align(4);
                for (int i = 0; i < 6; i++) w.Int(h.inHand[i] ? 5 : 0);
                for (int j = 0; j < 5; j++) w.Byte(h.cards[p.chair, j]);
                if (station == 20) return;
                w.Align(4);
                init(w);
                for (int j = 0; j < 5; j++) w.Byte(h.shown[p.chair] ? h.down[p.chair, j] : (byte)0);
                w.Align(4).Int(26);
            }));
        }
    }
}
