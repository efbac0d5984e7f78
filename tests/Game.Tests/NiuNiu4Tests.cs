/*
 * End-to-end tests of the four-player NiuNiu client against the test server. Each test creates an
 * account, logs in, chooses the room and builds the scene, then drives the UI by clicking buttons
 * and waiting with World.Until for the visibility changes the server's messages cause. The helpers
 * chain in order: Enter leaves the player seated with the start button up, Ready waits for the
 * grab buttons, and Decline turns down the bank and waits for the bet buttons. Assertions compare
 * the UI with the server's Desk and Seat records, mapping chairs to screen seats with
 * NiuNiu4Scene.Screen. Where a second player is needed, a RawClient sends protocol messages
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using cyteLix.Net.protcol;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class NiuNiu4Tests : ServerTest
    {
        /// <summary>
        /// The room's id. It indexes server.rooms and each account's coins.
        /// </summary>
        const uint Id = 10900400;
        NiuNiu4Scene Enter(Account a)
        {
            // Every account in these tests is created with this password.
            LogIn(a.name, "secret1");
            ChooseRoom(Game.NiuNiu4);
            NiuNiu4Scene s = new NiuNiu4Scene().Load();
            // The start button appearing is taken as the sign that the player has a seat.
            World.Until(() => s.Shown(s.table.btnStart), "the seat");
            return s;
        }

        static void Ready(NiuNiu4Scene s)
        {
            Build.Click(s.table.btnStart);
            // The grab buttons appearing means the hand has begun; the first test checks that the
            // server's desk is marked playing by then.
            World.Until(() => s.Shown(s.table.btnHog), "the grab buttons");
        }

        static void Decline(NiuNiu4Scene s)
        {
            Build.Click(s.table.btnUnHog);
            // btnBet holds the four stake buttons, not one per seat, so index 0 is the smallest
            // stake.
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");
        }

        [Fact]
        public void EnteringSeatsEachChairOnItsScreenSeat()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu4Scene s = Enter(a);
            // The server's desk at the client's current desk id gives the real chair list to
            // compare the screen against.
            Desk d = server.rooms[Id].desks[UserInfo.deskID];
            Assert.True(s.Shown(s.table.btnSwitchDesk));
            Assert.False(s.Shown(s.table.btnSwitchDesk_2));
            for (int chair = 0; chair < 4; chair++)
            {
                int seat = NiuNiu4Scene.Screen(chair);
                Assert.Equal(d.chairs[chair] != null, s.Shown(s.users[seat]));
                // Seat 0 is left out here because the local name is checked below and the local
                // player has not readied yet. Every other occupant must already show the prepare
                // flag.
                if (d.chairs[chair] != null && seat > 0)
                {
                    Assert.Equal(d.chairs[chair].nickName, s.users[seat].lblPlayerName.text);
                    Assert.True(s.Shown(s.table.prepareFlag[seat]));
                }
            }
            Assert.Equal("alice1", s.users[0].lblPlayerName.text);
            Ready(s);
            Assert.False(s.Shown(s.table.btnStart));
            Assert.True(d.playing);
        }

        [Fact]
        public void GrabPaidGrabDeclineAndTimeoutDecideTheBanker()
        {
            Account a = server.AddAccount("alice1", "secret1", 50000);
            NiuNiu4Scene s = Enter(a);
            Desk d = server.rooms[Id].desks[UserInfo.deskID];
            Ready(s);
            Assert.Equal("抢庄需消耗 " + NiuNiu4.RobCost + " 金币 !", s.table.lblGameTip.text);
            // A paid grab makes the local player banker. A banker gets no bet buttons, so the hand
            // moves straight to the show button.
            Build.Click(s.table.btnGrabHog);
            World.Until(() => s.Shown(s.users[0].flagHog), "the banker mark");
            Assert.False(s.Shown(s.table.btnBet[0]));
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");

            Ready(s);
            Decline(s);
            // After a decline the bank goes to the last occupied chair. For example, with chairs
            // [alice, robot, null, robot], last is 3.
            int last = System.Array.FindLastIndex(d.chairs, c => c != null);
            Assert.True(s.Shown(s.users[NiuNiu4Scene.Screen(last)].flagHog));
            // The banker mark must have moved away from the local player, who held it in the
            // previous hand.
            Assert.False(s.Shown(s.users[0].flagHog));
            Build.Click(s.table.btnBet[0]);
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");

            Ready(s);
            // Lets the grab stage pass without any click. The bank must then fall to the same last
            // chair as after a decline.
            World.Seconds(15.5f);
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons after the timeout");
            Assert.True(s.Shown(s.users[NiuNiu4Scene.Screen(last)].flagHog));
        }

        [Fact]
        public void BetDealShowAndFourChangesEndTheHand()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu4Scene s = Enter(a);
            Desk d = server.rooms[Id].desks[UserInfo.deskID];
            Ready(s);
            Decline(s);
            // The stake buttons read these four amounts in order.
            Assert.Equal(new[] { "100", "200", "400", "500" }, s.table.btnBet.Select(b => b.transform.Find("Label").GetComponent<UILabel>().text));
            Build.Click(s.table.btnBet[1]);
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Assert.Equal("200", s.table.betCount[0].GetComponent<UILabel>().text);
            int banker = System.Array.FindLastIndex(d.chairs, c => c != null);
            foreach (Seat robot in d.chairs.Where(c => c != null && c.Robot && c.chair != banker))
                Assert.True(s.Shown(s.table.betCount[NiuNiu4Scene.Screen(robot.chair)]));
            // Each card sprite is named by its card value as text, so a value of 23 shows the
            // sprite "23".
            Assert.Equal(s.cards[0].cardName.Select(c => c.ToString()), s.cards[0].card.Select(c => c.spriteName));

            // Coins per occupied chair, taken before the show-down, so that each chair's
            // settlement can be computed afterwards.
            Dictionary<int, long> before = d.chairs.Where(c => c != null).ToDictionary(c => c.chair, c => c.Coins);
            // The dealt hand as bytes, for Cards.Bull to compute the expected result sprite.
            byte[] hand = s.cards[0].cardName.Select(c => (byte)c).ToArray();
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");
            int bull = Cards.Bull(hand);
            Assert.Equal("Niu_" + bull, s.cards[0].sptResult.GetComponent<UISprite>().spriteName);
            foreach (KeyValuePair<int, long> b in before)
            {
                long delta = d.chairs[b.Key].Coins - b.Value;
                // The expected label is the sign, then the absolute amount formatted with "{0:n}"
                // and cut at the decimal point. For example, in a culture using ',' and '.', a
                // delta of -1500 gives "1,500.00", then "1,500", then "-1,500". A delta of 0 gives
                // "-0".
                string text = (delta > 0 ? "+" : "-") + string.Format("{0:n}", System.Math.Abs(delta)).Split('.')[0];
                Assert.Equal(text, s.table.result[NiuNiu4Scene.Screen(b.Key)].GetComponent<UILabel>().text);
            }
            // The client's coin count for this game must equal the server's for this room.
            Assert.Equal(a.coins[Id], UserInfo.userCoinInSiRenNiuNiu);
            // Two refreshes for an unlisted user; Dispose then fails the test if any script threw
            // while handling them.
            RefreshAnUnlistedUserTwice(Id);
        }

        static void Agree(RawClient other, Seat b)
        {
            // Desk and chair are sent as bytes, so they must fit in a byte.
            other.cs.SendPro(new MSG_GR_RS_UserAgree { bDeskNO = (byte)b.desk, bDeskStation = (byte)b.chair, bAgreeGame = 1 });
        }

        [Fact]
        public void APlayerWhoJoinsInAHandWatchesIt()
        {
            Account bob = server.AddAccount("bob123", "secret2", 5000);
            // Bob logs on before Alice enters, so he is already in the room.
            RawClient other = LogOnBob(Id, bob);
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu4Scene s = Enter(a);
            uint first = UserInfo.deskID;
            Seat b = SeatBob(Id, other, bob);

            // Alice changes table, bob's hand begins without her, and she changes back into it.
            Build.Click(s.table.btnSwitchDesk);
            // Waits until Alice is at a different desk and is offered the start button there.
            World.Until(() => UserInfo.deskID != first && s.Shown(s.table.btnStart), "the new desk");
            Agree(other, b);
            other.Wait(180, 55);
            World.Seconds(2);
            Build.Click(s.table.btnSwitchDesk);
            World.Until(() => s.Shown(s.table.btnSwitchDesk_2), "the watcher's switch button");
            // Switching again put her at Bob's desk, where a hand is already running.
            Assert.Equal(b.desk, (int)UserInfo.deskID);
            Assert.Equal("当前游戏正在进行，请等待下一局！", s.table.lblGameTip.text);
            Assert.False(s.Shown(s.table.btnStart));
            Assert.False(s.Shown(s.table.btnHog));
            Assert.True(s.Shown(s.users[NiuNiu4Scene.Screen(b.chair)]));
            // The last desk's ready timeout does not stand the watcher up.
            World.Seconds(21);
            // After 21 seconds she is still at the table with no message shown.
            Assert.False(s.Shown(s.scene.tipMsg));
            Build.Click(s.table.btnSwitchDesk_2);
            World.Until(() => s.Shown(s.scene.tipMsg), "the refusal");
            Assert.Equal("正在游戏，不能换桌", s.scene.tipMsg.GetComponent<TipMSGNiuNiu4>().lblTip.text);
            other.cs.CloseConnect();
        }

        [Fact]
        public void SwitchLeaveTooFewCoinsAndSettings()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu4Scene s = Enter(a);
            uint desk = UserInfo.deskID;
            Build.Click(s.table.btnSwitchDesk);
            // Waits for a desk other than both the first one and desk 111.
            World.Until(() => UserInfo.deskID != desk && UserInfo.deskID != 111 && s.Shown(s.table.btnStart), "the new desk");

            Build.Click(s.bar.btnSetting);
            Assert.Equal("alice1", s.setting.lblUserName.text);
            Build.Click(s.setting.btnSwitchSound);
            // The sound switch sets a static flag, so the setting is checked through UserInfo.
            Assert.False(UserInfo.isSoundOpen);
            Assert.Equal("switch_close", s.setting.btnSwitchSound.GetComponent<UISprite>().spriteName);
            // The settings dialog is closed by deactivating it directly rather than through a
            // button.
            s.setting.gameObject.SetActive(false);

            Ready(s);
            Build.Click(s.bar.btnReturn);
            Assert.True(s.Shown(s.scene.tipQuit));
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            // Confirming the quit loads the login scene.
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            Account poor = server.AddAccount("poor11", "secret1", 500);
            // Resets the world before a second account logs in. The poor account gets the coin tip
            // instead of a seat, and its confirm button opens the charge dialog.
            Fresh();
            LogIn(poor.name, "secret1");
            ChooseRoom(Game.NiuNiu4);
            s = new NiuNiu4Scene().Load();
            World.Until(() => s.Shown(s.scene.tipCoin), "the coin tip");
            Build.Click(s.scene.tipCoin.GetComponent<TipCoin>().btnConfirm);
            Assert.True(s.Shown(s.scene.dlgCharge));
        }

        [Fact]
        public void ReturningToAHandRestoresTheTable()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu4Scene s = Enter(a);
            Ready(s);
            Build.Click(s.bar.btnReturn);
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while the bank is being grabbed (station 20).
            s = new NiuNiu4Scene().Load();
            // The scene is rebuilt without logging in again, and it must restore the grab stage of
            // the hand she left.
            World.Until(() => s.Shown(s.table.btnHog), "the grab buttons");
            Assert.False(s.Shown(s.table.btnSwitchDesk_2));
            Decline(s);
            Build.Click(s.bar.btnReturn);
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while betting (station 20): the bet timer bets the least stake.
            s = new NiuNiu4Scene().Load();
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            // The server writes to log under the same lock, so it is read under it too.
            lock (log) Assert.Contains(log, l => l.EndsWith(a.id + " bets 100"));
            // Saved so the cards can be compared after she returns again.
            int[] cards = s.cards[0].cardName.ToArray();
            Build.Click(s.bar.btnReturn);
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while cards are shown (station 22).
            s = new NiuNiu4Scene().Load();
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Assert.Equal(cards, s.cards[0].cardName);
            // The restored stake is the 100 the bet timer placed for her.
            Assert.Equal("100", s.table.betCount[0].GetComponent<UILabel>().text);
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");

            // Bob comes to the room and the table; back as the banker while he has still to bet (station 20, betting).
            Account bob = server.AddAccount("bob123", "secret2", 5000);
            RawClient other = LogOnBob(Id, bob);
            Seat b = SeatBob(Id, other, bob);
            World.Until(() => s.Shown(s.users[NiuNiu4Scene.Screen(b.chair)]), "bob at the table");
            Agree(other, b);
            Ready(s);
            // Bob answers the grab stage directly with iValue 0 before Alice clicks the grab
            // button.
            other.cs.SendPro(new MSG_GR_RS_4_HogBegin { bDeskStation = (byte)b.chair, iValue = 0 });
            Build.Click(s.table.btnHog);
            World.Until(() => s.Shown(s.users[0].flagHog), "the bank");
            Build.Click(s.bar.btnReturn);
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");
            s = new NiuNiu4Scene().Load();
            World.Until(() => s.Shown(s.users[0].flagHog), "the bank restored");
            // As the restored banker, she is shown none of the bet buttons.
            Assert.All(s.table.btnBet, bet => Assert.False(bet.activeSelf));

            // Bob leaves in the hand: his seat is played for until the hand ends.
            server.cutSeconds = 0.2;
            other.cs.CloseConnect();
            // Even after Bob's connection closes, the hand still reaches the show button and then
            // the game over.
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.btnStart), "the game over");
        }
    }
}
