/*
 * Plays the two-player bull game end to end against the test server. Each test logs in, chooses
 * that game's room, builds NiuNiu2Scene and waits until the seat shows the start button. It then
 * clicks through ready, grabbing or declining the bank, betting and showing, and asserts both what
 * the table displays and what the server holds. Enter, Ready and Decline chain in that order, each
 * waiting for the control the next step clicks. Other tests cover switching desks, too few coins,
 * settings and charge, and rejoining a hand after a restart, and a theory checks on its own, with
 * no server, how Card finds and lays out a bull.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class NiuNiu2Tests : ServerTest
    {
        /// <summary>
        /// Every account in these tests uses secret1. The wait ends once the server has seated the
        /// player and the start button shows.
        /// </summary>
        NiuNiu2Scene Enter(Account a)
        {
            LogIn(a.name, "secret1");
            ChooseRoom(Game.NiuNiu2);
            NiuNiu2Scene s = new NiuNiu2Scene().Load();
            World.Until(() => s.Shown(s.table.btnStart), "the seat");
            return s;
        }

        static void Ready(NiuNiu2Scene s)
        {
            Build.Click(s.table.btnStart);
            // Ready waits for the grab buttons, so it only fits a seat where a hand can start.
            World.Until(() => s.Shown(s.table.btnHog), "the grab buttons");
        }

        static void Decline(NiuNiu2Scene s)
        {
            Build.Click(s.table.btnUnHog);
            // Declining the bank leads to the bet buttons.
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");
        }

        [Fact]
        public void EnteringSeatsThePlayerBesideTheOpponent()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Assert.True(s.Shown(s.table.btnSwitchDesk));
            Assert.True(s.Shown(s.table.timeCount));
            // The timer label must read a whole number from 18 to 20 when it is first checked.
            Assert.InRange(int.Parse(s.table.timeCount.GetComponent<TimeCount>().lblTime.text), 18, 20);
            Assert.True(s.Shown(s.table.otherPlayerUserInfo));
            // The opponent seat is already filled and marked ready, with a name that starts with
            // the asserted prefix.
            Assert.StartsWith("机器人", s.table.otherPlayerUserInfo.lblPlayerName.text);
            Assert.True(s.Shown(s.table.otherPrepareFlag));
            Assert.Equal("alice1", s.table.myUserInfo.lblPlayerName.text);
            // Coins are shown with a thousands separator.
            Assert.Equal("5,000", s.table.myUserInfo.lblCoinCount.text);
            Assert.Equal("photo_1", s.table.myUserInfo.sptUserPhoto.spriteName);
            Assert.Equal(0u, UserInfo.chairID);
            // The room's coin limit of 1000 is the bound that the too-few-coins case below falls
            // under.
            Assert.Equal(1000, UserInfo.roomCoinLimit);
        }

        [Fact]
        public void ReadyThenGrabbingMakesThePlayerTheBanker()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Ready(s);
            Assert.False(s.Shown(s.table.btnStart));
            Assert.False(s.Shown(s.table.btnSwitchDesk));
            // Once the player is ready, the server marks the desk as playing, and the start and
            // switch buttons hide.
            Assert.True(server.rooms[10900200].desks[UserInfo.deskID].playing);
            Build.Click(s.table.btnHog);
            // After the grab the opponent bets by itself: its bet of 100 shows, and the banker
            // gets no bet buttons.
            World.Until(() => s.Shown(s.table.lblOtherBetCount), "the opponent's bet");
            Assert.True(s.Shown(s.table.myUserInfo.flagHog));
            Assert.False(s.Shown(s.table.otherPlayerUserInfo.flagHog));
            Assert.True(GameNiuNiu2.Instance.isHog);
            Assert.Equal("100", s.table.lblOtherBetCount.text);
            Assert.False(s.Shown(s.table.btnBet[0]));
        }

        [Fact]
        public void DecliningLeavesTheBankAndOffersFourBets()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Ready(s);
            Decline(s);
            Assert.True(s.Shown(s.table.otherPlayerUserInfo.flagHog));
            // The four amounts offered are 100, 200, 400 and 500, so the third button bets 400.
            Assert.Equal(new[] { "100", "200", "400", "500" }, s.table.btnBet.Take(4).Select(b => b.transform.Find("Label").GetComponent<UILabel>().text));
            Build.Click(s.table.btnBet[2]);
            World.Until(() => s.Shown(s.table.lblMyBetCount), "the bet");
            Assert.Equal("400", s.table.lblMyBetCount.text);
            Assert.False(s.Shown(s.table.btnBet[0]));
        }

        [Fact]
        public void TimeoutsDeclineBetTheLeastAndShow()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Ready(s);
            // Each wait runs just past a phase timeout. 15.5 s ends the grab with the opponent as
            // banker, the next 15.5 s places the least bet of 100, and 20.5 s ends the show with
            // the result.
            World.Seconds(15.5f);
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");
            Assert.True(s.Shown(s.table.otherPlayerUserInfo.flagHog));
            World.Seconds(15.5f);
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            Assert.Equal("100", s.table.lblMyBetCount.text);
            World.Seconds(20.5f);
            World.Until(() => s.Shown(s.table.lblMyResult), "the result");
        }

        [Fact]
        public void DealShowAndResultFollowTheServer()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Ready(s);
            Decline(s);
            Build.Click(s.table.btnBet[0]);
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            // After the deal, each of the player's card sprites is that card's value as text. The
            // opponent's sprites stay 0 even though their values are already set.
            Assert.All(s.myCards.card, c => Assert.NotEqual("0", c.spriteName));
            Assert.Equal(s.myCards.cardName.Select(c => c.ToString()), s.myCards.card.Select(c => c.spriteName));
            Assert.All(s.otherCards.card, c => Assert.Equal("0", c.spriteName));
            Assert.All(s.otherCards.cardName, c => Assert.NotEqual(0, c));

            // Coins are read before the show so the change can be checked afterwards.
            long before = a.coins[10900200];
            byte[] hand = s.myCards.cardName.Select(c => (byte)c).ToArray();
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.lblMyResult), "the result");
            int bull = Cards.Bull(hand);
            Card mine = s.myCards;
            // The server's log line must end with the account id, shows and the cards that make
            // the bull, in hasNiu order, or with 1,1,1 when the hand has none.
            string sent = mine.isHasNiu ? string.Join(",", mine.hasNiu.Select(i => mine.cardName[i])) : "1,1,1";
            lock (log) Assert.Contains(log, l => l.EndsWith(a.id + " shows " + sent));
            // Cards.Bull run on the same five values decides which result sprite is expected.
            Assert.Equal(bull == 0 ? "Niu_0" : "Niu_" + bull, mine.sptResult.GetComponent<UISprite>().spriteName);

            // Waits until the server's coins and the client's own count have both moved to the
            // same new value.
            World.Until(() => a.coins[10900200] != before && UserInfo.userCoinInLiangRenNiuNiu == a.coins[10900200], "the coins");
            long delta = a.coins[10900200] - before;
            // The label is the sign plus the grouped absolute change with the decimals cut off: a
            // change of -1500 gives 1,500.00 from {0:n} and then -1,500.
            Assert.Equal((delta > 0 ? "+" : "-") + string.Format("{0:n}", System.Math.Abs(delta)).Split('.')[0], s.table.lblMyResult.text);
            // GameBase's user list holds the same amount.
            Assert.Equal(a.coins[10900200], GameBase.Instance.userlist[a.id].i64Money);
            // With the hand over, start and switch desk show again.
            Assert.True(s.Shown(s.table.btnStart));
            Assert.True(s.Shown(s.table.btnSwitchDesk));
            RefreshAnUnlistedUserTwice(10900200);
        }

        [Fact]
        public void SwitchLeaveAndTooFewCoins()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            uint desk = UserInfo.deskID;
            Build.Click(s.table.btnSwitchDesk);
            // The switch counts as done only when the desk id differs from the old one and is not
            // 111.
            World.Until(() => UserInfo.deskID != desk && UserInfo.deskID != 111, "the new desk");
            World.Until(() => s.Shown(s.table.btnStart) && s.Shown(s.table.otherPlayerUserInfo), "the new opponent");

            Ready(s);
            // Return during a hand only opens tipQuit. Cancel closes the tip and the hand goes on,
            // so the bet buttons can still be reached.
            Build.Click(s.bar.btnReturn);
            Assert.True(s.Shown(s.scene.tipQuit));
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnCancel);
            Assert.False(s.Shown(s.scene.tipQuit));
            Build.Click(s.table.btnUnHog);
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");

            // 500 coins is below the room limit of 1000. After the Fresh restart, this account
            // gets the coin tip and no start button, and return goes straight to the login scene.
            Account poor = server.AddAccount("poor11", "secret1", 500);
            Fresh();
            NiuNiu2Scene p;
            LogIn(poor.name, "secret1");
            ChooseRoom(Game.NiuNiu2);
            p = new NiuNiu2Scene().Load();
            World.Until(() => p.Shown(p.scene.tipCoin), "the coin tip");
            Assert.False(p.Shown(p.table.btnStart));
            Build.Click(p.bar.btnReturn);
            World.Frames(1);
            Assert.Equal("SceneLogin", Application.loadedLevelName);
        }

        [Fact]
        public void SettingsAndChargeInTheRoom()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Build.Click(s.bar.btnSetting);
            Assert.Equal("alice1", s.setting.lblUserName.text);
            // One click turns music off, and UserInfo, PlayerPrefs, the switch sprite and the
            // playing music all follow.
            Build.Click(s.setting.btnSwitchMusic);
            Assert.False(UserInfo.isMusicOpen);
            Assert.Equal(0, PlayerPrefs.GetInt("isMusicOpen"));
            Assert.Equal("switch_close", s.setting.btnSwitchMusic.GetComponent<UISprite>().spriteName);
            Assert.False(s.scene.audioMusic.isPlaying);
            Build.Click(s.setting.btnHelp);
            Assert.True(s.Shown(s.scene.dlgHelp));

            Build.Click(s.table.myUserInfo.btnCharge);
            Assert.True(s.Shown(s.charge));
            // Buying goods logs no exception and leaves payCash at 0.
            Build.Click(s.charge.btnGoods_1);
            Assert.Empty(EngineHost.LoggedExceptions);
            Assert.Equal(0, UserInfo.payCash);
        }

        [Fact]
        public void ReturningToAHandRestoresTheTable()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            NiuNiu2Scene s = Enter(a);
            Ready(s);

            // Back while the bank is being grabbed (station 20), from a new start of the program.
            Fresh();
            LogIn(a.name, "secret1");
            ChooseRoom(Game.NiuNiu2);
            s = new NiuNiu2Scene().Load();
            World.Until(() => s.Shown(s.table.btnHog), "the grab buttons");
            // isContinueOnBreak marks the rejoin, and start is not offered.
            Assert.True(UserInfo.isContinueOnBreak);
            Assert.False(s.Shown(s.table.btnStart));
            Build.Click(s.table.btnUnHog);
            World.Until(() => s.Shown(s.table.btnBet[0]), "the bet buttons");
            // The least bet is placed, and the cards are kept so the second return can compare
            // them.
            Build.Click(s.table.btnBet[0]);
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            int[] cards = s.myCards.cardName.ToArray();
            Build.Click(s.bar.btnReturn);
            // Confirming quit during the hand goes to the login scene, yet the hand can be
            // rejoined below.
            Build.Click(s.scene.tipQuit.GetComponent<TipQuit>().btnConfirm);
            World.Until(() => Application.loadedLevelName == "SceneLogin", "the login scene");

            // Back while cards are shown (station 22).
            Application.LoadLevel("SceneNiuNiu2");
            World.Frames(1);
            s = new NiuNiu2Scene().Load();
            World.Until(() => s.Shown(s.table.btnShowDown), "the show button");
            // The rejoined table shows the same cards, the opponent as banker and the bet of 100.
            Assert.Equal(cards, s.myCards.cardName);
            Assert.True(s.Shown(s.table.otherPlayerUserInfo.flagHog));
            Assert.Equal("100", s.table.lblMyBetCount.text);
            Build.Click(s.table.btnShowDown);
            World.Until(() => s.Shown(s.table.lblMyResult), "the result");

            // After leaving twice, a lost connection still shows its error.
            World.Until(() => s.Shown(s.table.btnSwitchDesk), "the game over");
            server.Stop();
            World.Until(() => s.Shown(s.scene.tipConnectError), "the connection error");
        }
    

        [Theory]
        [InlineData(new[] { 10, 11, 12, 26, 27 }, "Niu_10", 3, 4)]   // bull-bull, the last pair that qualifies
        [InlineData(new[] { 1, 2, 5, 9, 3 }, "Niu_5", 0, 1)]         // 2+3 left over, 6+10+4 make twenty
        [InlineData(new[] { 3, 19, 35, 51, 7 }, "Niu_0", -1, -1)]    // no three make ten
        [InlineData(new[] { 78, 1, 7, 2, 4 }, "Niu_8", 3, 4)]        // the joker counts ten
        public void CardFindsTheBullAndLaysItOut(int[] hand, string result, int first, int second)
        {
            // The theory resets World itself and builds a lone Card, since it needs no server or
            // login.
            World.Reset();
            Card card = Build.Fill(Build.Add<Card>(null, "card"));
            card.effectNiu10.SetActive(false);
            card.transform.root.gameObject.SetActive(true);
            card.cardName = hand;
            // ShowCardStart and then ShowCardFinish(false, 0) are called before the result is
            // read.
            card.ShowCardStart();
            card.ShowCardFinish(false, 0);
            Assert.Equal(result, card.sptResult.GetComponent<UISprite>().spriteName);
            Assert.Equal(first >= 0, card.isHasNiu);
            Assert.Equal(result == "Niu_10", card.effectNiu10.activeSelf);
            if (first < 0)
            {
                // With no bull every card is tinted colorGray, and there is no pair to check.
                Assert.All(card.card, c => Assert.Equal(card.colorGray, c.color));
                return;
            }
            // wuNiu holds the indices of the two cards outside the group of three.
            Assert.Equal(new[] { first, second }, card.wuNiu);
            // The shown order is the other three cards in hand order, then the pair. In the second
            // case first is 0 and second is 1, so order is 2,3,4,0,1 and the sprites read
            // 5,9,3,1,2.
            int[] order = Enumerable.Range(0, 5).Where(i => i != first && i != second).Concat(new[] { first, second }).ToArray();
            Assert.Equal(order.Select(i => hand[i].ToString()), card.card.Select(c => c.spriteName));
        }
    }
}
