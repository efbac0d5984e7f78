/*
 * Runs the client scene against the in-process test server and checks that the server's desk state
 * matches what the table shows. Each test logs in, enters the room and builds a `TongBiScene`. It
 * then moves forward only through `World.Until`, which runs frames until a visibility or server
 * condition holds. After that it compares coins, hands and labels with `server.rooms[Id]` and the
 * server's `log`. The server's `log` and `DealBull`'s writes to the hand are each done under a
 * lock.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using cyteLix.Net;
using cyteLix.Net.protcol;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class TongBiTests : ServerTest
    {
        /// <summary>
        /// The room's key in `server.rooms` and in an account's `coins`.
        /// </summary>
        const uint Id = 10900600;
        public TongBiTests()
        {
            // Each test starts with the short value 0.3, and `ReturningToAHandRestoresTheTable`
            // raises it.
            server.dealSeconds = 0.3;
        }

        TongBiScene Enter(Account a)
        {
            // Uses the same password that every test passes to `AddAccount`.
            LogIn(a.name, "secret1");
            ChooseRoom(Game.NiuNiuTongBi);
            TongBiScene s = new TongBiScene().Load();
            // The constructor hid the start button, so its appearing is the sign that the player
            // has been seated.
            World.Until(() => s.Shown(s.table.btnStart), "the seat");
            return s;
        }

        static void Deal(TongBiScene s)
        {
            Build.Click(s.table.btnStart);
            // The show button is hidden until the hand has arrived.
            World.Until(() => s.Shown(s.table.btnShowDown), "the dealt hand");
        }

        /// <summary>
        /// Reads `UserInfo.deskID` at each call, so after a desk switch it returns the new desk.
        /// </summary>
        Desk DeskOf() { return server.rooms[Id].desks[UserInfo.deskID]; }

        /// <summary>Deals the chair a hand that makes a bull: 2, 6 and 9 make ten, and 3 and 4 leave nine.</summary>
        void DealBull(Desk d, int chair)
        {
            byte[] hand = { 2, 6, 9, 3, 4 }, baseCards;
            lock (server.sync)
            {
                object h = d.hand;
                byte[,] cards = (byte[,])h.GetType().GetField("cards").GetValue(h), down = (byte[,])h.GetType().GetField("down").GetValue(h);
                ((int[])h.GetType().GetField("shape").GetValue(h))[chair] = TongBi.Best(hand, out baseCards);
                for (int j = 0; j < 5; j++) cards[chair, j] = hand[j];
                for (int j = 0; j < 3; j++) down[chair, j] = baseCards[j];
            }
        }

        [Fact]
        public void EnteringSeatsEachStationOnItsSlot()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            TongBiScene s = Enter(a);
            Desk d = DeskOf();
            for (int station = 0; station < 6; station++)
            {
                int slot = TongBiScene.Slot(station);
                // A slot's user panel must be visible exactly when its station is occupied on the
                // server.
                Assert.Equal(d.chairs[station] != null, s.Shown(s.users[slot]));
                // Slot 0 is skipped because it is the local player's own seat.
                if (d.chairs[station] != null && slot > 0)
                {
                    Assert.Equal(d.chairs[station].nickName, s.users[slot].lblPlayerName.text);
                    Assert.True(s.Shown(s.table.sptPrepareFlag[slot]));
                }
            }
            Deal(s);
            Assert.True(d.playing);
            // Once the hand is dealt, the player's own bet label shows the base stake.
            Assert.Equal(TongBi.BaseStake.ToString(), s.table.lblBetCount[0].GetComponent<UILabel>().text);
        }

        [Fact]
        public void DealShowAndGameOverRevealEveryHand()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            TongBiScene s = Enter(a);
            Desk d = DeskOf();
            Deal(s);
            CardNiuNiuTongBi mine = s.cards[0];
            // Each card sprite is named with the card's code as text.
            Assert.Equal(mine.cardName.Select(c => c.ToString()), mine.card.Select(c => c.GetComponent<UISprite>().spriteName));
            byte[] baseCards;
            // The client's evaluation must agree with `TongBi.Best` on the same cards.
            Assert.Equal(TongBi.Best(mine.cardName.Select(c => (byte)c).ToArray(), out baseCards), mine.result);
            // Allows one second on either side of 25 for frames that have already run.
            Assert.InRange(int.Parse(s.table.timeCount.GetComponent<TimeCount>().lblTime.text), 24, 26);
            // Waits until every robot seat shows its show mark.
            World.Until(() => d.chairs.Where(c => c != null && c.Robot).All(c => s.Shown(s.table.showCardFlag[TongBiScene.Slot(c.chair)])), "the others' shown marks");

            // Coins for each seated chair, taken before the show, so the wins and losses can be
            // worked out afterwards.
            Dictionary<int, long> before = d.chairs.Where(c => c != null).ToDictionary(c => c.chair, c => c.Coins);
            // The server log line expected for this show. Without a bull it is "0,0,0 as 0".
            string sent = mine.isHasNiu ? string.Join(",", mine.cardHasNiu) + " as " + mine.result : "0,0,0 as 0";
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.lblResult[0]), "the results");
            // The log is read under its own lock.
            lock (log) Assert.Contains(log, l => l.EndsWith(a.id + " shows " + sent));
            foreach (KeyValuePair<int, long> b in before)
            {
                int slot = TongBiScene.Slot(b.Key);
                long delta = d.chairs[b.Key].Coins - b.Value;
                // A win of 150 reads "+150" and a loss of 50 reads "-50". Zero reads "0" and gets
                // the lost sprite and no effect.
                Assert.Equal(delta > 0 ? "+" + delta : delta.ToString(), s.table.lblResult[slot].GetComponent<UILabel>().text);
                Assert.Equal(delta > 0 ? "result_TB_win" : "result_TB_lost", s.table.lblResult[slot].transform.Find("Sprite").GetComponent<UISprite>().spriteName);
                Assert.Equal(delta > 0, s.Shown(s.table.effect[slot]));
                // At game over the other seats' hands are shown face up. Each must have no zero
                // card and carry the `Niu_` sprite for that hand's value.
                if (slot > 0)
                {
                    int[] hand = s.cards[slot].cardName;
                    Assert.All(hand, c => Assert.NotEqual(0, c));
                    Assert.Equal("Niu_" + TongBi.Best(hand.Select(c => (byte)c).ToArray(), out baseCards), s.cards[slot].sptResult.GetComponent<UISprite>().spriteName);
                }
            }
            // The client's coin copy must catch up with the server account's coins.
            World.Until(() => UserInfo.userCoinInTongBiNiuNiu == a.coins[Id], "the coins");
            Assert.True(s.Shown(s.table.btnStart));
            RefreshAnUnlistedUserTwice(Id);
        }

        [Fact]
        public void AutoPlayReadiesAndShowsByItselfUntilTurnedOff()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            TongBiScene s = Enter(a);
            Desk d = DeskOf();
            // Turning auto-play on must first show the flag, then complete a whole hand and start
            // the next with no further clicks.
            Build.Click(s.table.btnCol);
            World.Until(() => s.Shown(s.users[0].flagHog), "the auto-play mark");
            World.Until(() => d.playing, "the hand started by auto-play");
            World.Until(() => !d.playing, "the hand shown by auto-play");
            World.Until(() => d.playing, "the next hand started by auto-play");

            Build.Click(s.table.btnUnCol);
            World.Until(() => !s.Shown(s.users[0].flagHog), "the auto-play mark gone");
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            // After auto-play is turned off, five seconds without a click must leave the hand
            // open.
            World.Seconds(5);
            Assert.True(d.playing);
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");
            // Another five seconds after the game ends must not start a new hand.
            World.Seconds(5);
            Assert.False(d.playing);
        }

        [Fact]
        public void AnotherPlayersAutoPlayLeavesTheLocalTurnAlone()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            TongBiScene s = Enter(a);
            Account bob = server.AddAccount("bob123", "secret2", 5000);
            RawClient other = LogOnBob(Id, bob);
            Seat b = SeatBob(Id, other, bob);
            GameObject bobsMark = s.users[TongBiScene.Slot(b.chair)].flagHog;
            // Bob sets his own station to auto-play through his raw connection.
            other.cs.SendPro(new MSG_GR_RS_TB_Col { bDeskStation = (byte)b.chair, bAutoCard = 1 });
            World.Until(() => s.Shown(bobsMark), "bob's auto-play mark");
            World.Seconds(2);
            // Bob's auto-play must not get Alice ready.
            Assert.True(s.Shown(s.table.btnStart));

            // Alice's auto-play and then bob's going off reach her table in one frame: her auto ready stays.
            Queue<NetPacket> queued = (Queue<NetPacket>)typeof(NetManager).GetField("packets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameBase.Instance.client.netManager);
            // Checks the queue for the echoed auto-play packet of the given chair without running
            // any frame. It fails after ten seconds of real time. Because no frame runs, both
            // echoes are still waiting when frames resume.
            void Echoed(int chair)
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (true)
                {
                    lock (queued) if (queued.Any(p => p.header.bAssistantID == 66 && p.bytes[20] == chair)) return;
                    Assert.True(watch.Elapsed.TotalSeconds < 10, "the auto-play echo");
                    Thread.Sleep(1);
                }
            }
            NGUIHost.Click(s.table.btnCol.gameObject);
            Echoed((int)UserInfo.chairID);
            other.cs.SendPro(new MSG_GR_RS_TB_Col { bDeskStation = (byte)b.chair, bAutoCard = 0 });
            Echoed(b.chair);
            // Both queued echoes are handled in these frames. Alice's flag stays on, Bob's goes
            // off, and her start button is gone because auto-play got her ready.
            World.Seconds(1.5f);
            Assert.True(s.Shown(s.users[0].flagHog));
            Assert.False(s.Shown(bobsMark));
            Assert.False(s.Shown(s.table.btnStart));
            // Closes Bob's connection so it does not outlive the test.
            other.cs.CloseConnect();
        }

        [Fact]
        public void SwitchLeaveTooFewCoinsAndSettings()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            TongBiScene s = Enter(a);
            uint desk = UserInfo.deskID;
            Build.Click(s.table.btnSwitchDesk);
            // The new desk must differ from the old one and from 111, and the start button must
            // show.
            World.Until(() => UserInfo.deskID != desk && UserInfo.deskID != 111 && s.Shown(s.table.btnStart), "the new desk");

            Build.Click(s.bar.btnSetting);
            Assert.Equal("alice1", s.setting.lblUserName.text);
            Build.Click(s.setting.btnSwitchMusic);
            // A single click turns music off, both in `UserInfo` and on the scene's audio source.
            Assert.False(UserInfo.isMusicOpen);
            Assert.False(s.scene.audioMusic.isPlaying);
            s.setting.gameObject.SetActive(false);

            Build.Click(s.bar.btnReturn);
            World.Frames(1);
            // One frame is enough for the return button to load the login scene.
            Assert.Equal("SceneLogin", Application.loadedLevelName);

            // An account with 500 coins, entered after a reset, must get the coin tip.
            Account poor = server.AddAccount("poor11", "secret1", 500);
            Fresh();
            LogIn(poor.name, "secret1");
            ChooseRoom(Game.NiuNiuTongBi);
            s = new TongBiScene().Load();
            World.Until(() => s.Shown(s.scene.tipCoin), "the coin tip");
        }

        [Fact]
        public void ReturningToAHandRestoresTheTable()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            // A longer deal leaves time to leave the table before the hand has been dealt.
            server.dealSeconds = 3;
            TongBiScene s = Enter(a);
            Desk d = DeskOf();
            Build.Click(s.table.btnStart);
            World.Until(() => d.playing, "the hand");
            Build.Click(s.bar.btnReturn);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while dealing (station 20).
            s = new TongBiScene().Load();
            World.Until(() => s.Shown(s.table.btnShowDown), "the dealt hand");
            Assert.True(s.Shown(s.cards[0]));
            // Keeps the hand so that the next return can be compared with it.
            int[] hand = s.cards[0].cardName.ToArray();
            Assert.All(hand, c => Assert.NotEqual(0, c));
            World.Until(() => d.chairs.Where(c => c != null && c.Robot).All(c => s.Shown(s.table.showCardFlag[TongBiScene.Slot(c.chair)])), "the showing");
            Build.Click(s.bar.btnReturn);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while showing (station 22).
            s = new TongBiScene().Load();
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            // Returning while the hand is being shown must restore the same cards and value.
            Assert.Equal(hand, s.cards[0].cardName);
            byte[] baseCards;
            Assert.Equal(TongBi.Best(hand.Select(c => (byte)c).ToArray(), out baseCards), s.cards[0].result);

            // Away while the hand ends, back for the next (station 23).
            server.cutSeconds = 0.2;
            Build.Click(s.bar.btnReturn);
            World.Until(() => Application.loadedLevelName == "SceneLogin" && !d.playing, "the hand over");
            s = new TongBiScene().Load();
            World.Until(() => s.Shown(s.table.btnStart), "the start button");
            Assert.True(s.Shown(s.table.btnSwitchDesk));
            Assert.False(s.Shown(s.table.btnShowDown));

            // Back while dealing with a bull: auto-play shows the evaluated hand.
            server.cutSeconds = 20;
            server.dealSeconds = 5;
            Build.Click(s.table.btnStart);
            World.Until(() => d.playing, "the next hand");
            DealBull(d, (int)UserInfo.chairID);
            Build.Click(s.bar.btnReturn);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");
            s = new TongBiScene().Load();
            World.Until(() => s.Shown(s.table.btnShowDown), "the dealt hand");
            Build.Click(s.table.btnCol);
            // Auto-play must show the rigged hand as its base cards 2,6,9 with value 9.
            World.Until(() => { lock (log) return log.Exists(l => l.EndsWith(a.id + " shows 2,6,9 as 9")); }, "the evaluated hand shown");
            Assert.True(s.Shown(s.cards[0]));
            Assert.Equal("Niu_9", s.cards[0].sptResult.GetComponent<UISprite>().spriteName);

            // After that hand, a change of table finds the new table's players.
            Build.Click(s.table.btnUnCol);
            World.Until(() => s.Shown(s.table.btnStart) && !d.playing, "the game over");
            uint desk = UserInfo.deskID;
            Build.Click(s.table.btnSwitchDesk);
            // `DeskOf` now reads the new desk, so the check is that every robot on the new table
            // has a visible panel.
            World.Until(() => UserInfo.deskID != desk && UserInfo.deskID != 111 && DeskOf().chairs.Where(c => c != null && c.Robot).All(c => s.Shown(s.users[TongBiScene.Slot(c.chair)])), "the new table");
        }

        /// <summary>
        /// Each case gives a hand, its expected value and the three base cards `FigureCard` must
        /// choose. Every two-joker case expects value 10.
        /// </summary>
        [Theory]
        [InlineData(new[] { 2, 6, 9, 3, 4 }, 9, new[] { 2, 6, 9 })]       // no joker: 3+7+10 make ten, 4+5 leave nine
        [InlineData(new[] { 78, 2, 3, 5, 9 }, 10, new[] { 3, 5, 9 })]      // one joker: 4+6+10 make ten, the joker pairs with 3
        [InlineData(new[] { 78, 79, 4, 6, 2 }, 10, new[] { 6, 2, 78 })]    // two jokers: 7+3 make ten with a joker
        [InlineData(new[] { 78, 79, 1, 2, 5 }, 10, new[] { 1, 2, 78 })]    // two jokers, no ten among the rest
        public void FigureCardFindsTheResultAndTheBaseCards(int[] hand, int result, int[] baseCards)
        {
            // Starts from an empty world with `UserInfo` back to its starting values, because this
            // test builds no scene.
            World.Reset();
            CardNiuNiuTongBi card = Build.Fill(Build.Add<CardNiuNiuTongBi>(null, "card"));
            // Turns on the card's root so that the component runs.
            card.transform.root.gameObject.SetActive(true);
            card.cardName = hand;
            card.FigureCard();
            Assert.True(card.isHasNiu);
            Assert.Equal(result, card.result);
            Assert.Equal(baseCards, card.cardHasNiu);
        }
    }
}
