/*
 * Tests the hall screens against the test server: safe box, coin sending, password changes,
 * settings, phone lock, user info, charge, version prompt, system notice, refused connection and
 * the back button. Tests get a HallScene from LoggedIn in ServerTest, click its buttons, and check
 * labels, tips, PlayerPrefs, UserInfo and the server's Account fields. InGame also picks a game
 * and waits for its room grid and coin label. Confirm waits for a tip, asserts its text and
 * dismisses it, so the next tip can show. RawHall opens a second bare hall connection, so another
 * user can send messages without a scene.
 */
using cyteLix.Net.protcol;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class HallServiceTests : ServerTest
    {
        /// <summary>A second hall connection, logged in without the scene.</summary>
        static RawClient RawHall(int port, string name, string password)
        {
            RawClient raw = new RawClient(port);
            // Writes the login fields in order at fixed widths: the name in 64 and the password's
            // Md5 in 52, with the remaining strings empty. It pads to a 4 alignment before the two
            // ints.
            raw.cs.SendPro(new Wire(100, 1, 0, w => w.UInt(999).Str(name, 64).Str("", 128).Str(Server.Md5(password), 52)
                .Str("", 64).Str("", 24).Str("", 24).Str("", 64).Str("", 8).Align(4).Int(0).Int(-1)));
            raw.Wait(100, 5);
            return raw;
        }

        HallScene InGame(string name, string password, uint game, string coins)
        {
            HallScene s = LoggedIn(name, password);
            Build.Click(s.games[game]);
            // The coin label is compared exactly, with no thousands separator ("5000"), while the
            // safe box labels use them ("5,000").
            World.Until(() => s.scene.pnlRoomGrid.activeSelf && s.menu.lblCoinCount.text == coins, "the room grid and coins");
            // Gives half a second after the room grid appears before the test clicks on.
            World.Seconds(0.5f);
            return s;
        }

        void Confirm(HallScene s, string tip)
        {
            World.Until(() => s.Tip != null, "the tip " + tip);
            // The tip must exist before its text is compared. Clicking confirm closes it, so Tip
            // turns null and the next Confirm waits for a fresh one.
            Assert.Equal(tip, s.Tip);
            Build.Click(s.tipMSG.btnConfirm);
        }

        [Fact]
        public void SafeBoxShowsBalancesAndMovesCoinsBothWays()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            HallScene s = InGame("alice1", "secret1", 10900200, "5000");
            // Set under server.sync after login and before the box opens, so the box shows 7000 in
            // the safe.
            lock (server.sync) a.bank = 7000;
            Build.Click(s.menu.btnSafeBox);
            World.Until(() => s.safeBoxGet.lblCoinCountInSafeBox.text == "7,000", "the safe box balance");
            Assert.Equal("5,000", s.safeBoxGet.lblCoinCountInGame.text);

            s.safeBoxGet.inputCoinCount.value = "1000";
            s.safeBoxGet.inputSafeBoxPassword.value = "wrong1";
            Build.Click(s.safeBoxGet.btnConfirm);
            // A wrong safe box password and then 9000, more than the 7000 in the safe, each fail
            // with their own tip and move nothing.
            Confirm(s, "取金币失败,错误密码!");
            s.safeBoxGet.inputCoinCount.value = "9000";
            s.safeBoxGet.inputSafeBoxPassword.value = "secret1";
            Build.Click(s.safeBoxGet.btnConfirm);
            Confirm(s, "取金币失败,余额不足!");

            s.safeBoxGet.inputCoinCount.value = "1000";
            s.safeBoxGet.inputSafeBoxPassword.value = "secret1";
            Build.Click(s.safeBoxGet.btnConfirm);
            // Taking 1000 moves it from the safe (7000 to 6000) into game 10900200 (5000 to 6000),
            // on the labels and on the account.
            Confirm(s, "取款成功");
            World.Until(() => s.safeBoxGet.lblCoinCountInGame.text == "6,000", "the game balance");
            Assert.Equal("6,000", s.safeBoxGet.lblCoinCountInSafeBox.text);
            Assert.Equal(6000, a.bank);
            Assert.Equal(6000, a.coins[10900200]);

            Build.Click(s.safeBox.btnSave);
            // Saving 2500 moves game coins 6000 to 3500 and the safe 6000 to 8500. The client
            // keeps the game balance in UserInfo.userCoinInLiangRenNiuNiu.
            s.safeBoxSave.inputCoinSave.value = "2500";
            Build.Click(s.safeBoxSave.btnConfirm);
            Confirm(s, "存款成功！");
            World.Until(() => s.safeBoxSave.lblCoinCountInGame.text == "3,500", "the game balance");
            Assert.Equal("8,500", s.safeBoxSave.lblCoinCountInSafeBox.text);
            Assert.Equal(8500, a.bank);
            Assert.Equal(3500L, UserInfo.userCoinInLiangRenNiuNiu);
        }

        [Fact]
        public void SendingCoinsNamesTheReceiverAndReachesIt()
        {
            Account alice = server.AddAccount("alice1", "secret1", 5000);
            Account bob = server.AddAccount("bob123", "secret2", 100);
            bob.nickName = "鲍勃";
            RawClient bobHall = RawHall(server.HallPort, "bob123", "secret2");
            HallScene s = InGame("alice1", "secret1", 10900200, "5000");
            Build.Click(s.menu.btnSafeBox);
            Build.Click(s.safeBox.btnSend);
            // An unknown id shows the not-found text. A known id shows the receiver's nickname
            // before anything is sent.
            s.safeBoxSend.inputOtherUserID.value = "99";
            World.Until(() => s.safeBoxSend.lblOtherUserName.text == "用户ID不存在", "the unknown ID");
            s.safeBoxSend.inputOtherUserID.value = bob.id.ToString();
            World.Until(() => s.safeBoxSend.lblOtherUserName.text == "鲍勃", "the receiver's name");

            s.safeBoxSend.inputSendCoinCount.value = "1000";
            s.safeBoxSend.inputPassword.value = "secret1";
            Build.Click(s.safeBoxSend.btnConfirm);
            Confirm(s, "赠送金币成功");

            // The second user sends 200 back by destination id over the raw connection. The tip
            // alice sees names the sender and shows both the 200 sent and the 198 credited.
            MSG_GP_RS_SendOrGetMoney back = new MSG_GP_RS_SendOrGetMoney { UserID = bob.id, destUserID = alice.id, i64Money = 200, szMD5Pass = Server.Md5("secret2"), bUseDestID = 1, szNickName = "鲍勃", szDestNickName = "" };
            bobHall.cs.SendPro(back);
            World.Until(() => s.Tip != null, "the received coins");
            Assert.Equal("收到玩家:鲍勃 赠送金币 200，扣除手续费后，实际到账:198", s.Tip);
            bobHall.cs.CloseConnect();
        }

        [Fact]
        public void ChangedPasswordsWorkAndMismatchesSendNothing()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnUserInfo);
            Build.Click(s.userInfo.btnUserPassword);
            DlgUserPassword d = s.userPassword;
            d.inputOldPassword.value = "secret1";
            d.inputNewPassword_1.value = "secret9";
            d.inputNewPassword_2.value = "secret8";
            Build.Click(d.btnConfirm);
            // The tip is checked straight after the click, with no wait for the server, since
            // mismatching new passwords send nothing.
            Assert.Equal("两次密码不一致，请重输！", s.Tip);
            Build.Click(s.tipMSG.btnConfirm);
            d.inputOldPassword.value = "wrong11";
            d.inputNewPassword_2.value = "secret9";
            Build.Click(d.btnConfirm);
            // A wrong old password fails with error code 2, and the account keeps its old Md5.
            Confirm(s, "用户密码修改失败，错误代码：2");
            Assert.Equal(Server.Md5("secret1"), a.md5);
            d.inputOldPassword.value = "secret1";
            Build.Click(d.btnConfirm);
            Confirm(s, "用户密码修改成功！");
            // A successful change also stores the new password in PlayerPrefs.
            Assert.Equal("secret9", PlayerPrefs.GetString("userPassword"));

            // The password dialog is closed directly before user info is opened again for the safe
            // box password.
            s.scene.dlgUserPassword.SetActive(false);
            Build.Click(s.menu.btnUserInfo);
            Build.Click(s.userInfo.btnSafeBoxPassword);
            DlgSafeBoxPassword b = s.safeBoxPassword;
            b.inputOldPassword.value = "secret1";
            b.inputNewPassword_1.value = "boxpass1";
            b.inputNewPassword_2.value = "boxpass2";
            Build.Click(b.btnConfirm);
            Assert.Equal("两次密码不一致，请重输！", s.Tip);
            Build.Click(s.tipMSG.btnConfirm);
            b.inputNewPassword_2.value = "boxpass1";
            Build.Click(b.btnConfirm);
            Confirm(s, "保险箱密码修改成功！");
            Assert.Equal(Server.Md5("boxpass1"), a.bankMd5);

            // Back logs out to the login panel. Logging in with the new password must reach the
            // game menu, with the connect tip gone.
            Build.Click(s.menu.btnReturn);
            World.Seconds(0.5f);
            s.login.inputPassword.value = "secret9";
            Build.Click(s.login.btnLogin);
            World.Until(() => s.scene.pnlGameMenu.activeSelf && !s.scene.tipConnect.activeSelf, "the game menu");
        }

        [Fact]
        public void SettingsToggleSoundsSwitchUserAndOpenHelp()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnSetting);
            Assert.Equal("switch_open", s.setting.btnSwitchMusic.GetComponent<UISprite>().spriteName);
            Build.Click(s.setting.btnSwitchMusic);
            Build.Click(s.setting.btnSwitchSound);
            // Both switches are stored as 0 in PlayerPrefs and their sprites turn to
            // "switch_close". Turning music back on restarts the scene's music.
            Assert.Equal(0, PlayerPrefs.GetInt("isMusicOpen"));
            Assert.Equal(0, PlayerPrefs.GetInt("isSoundOpen"));
            Assert.Equal("switch_close", s.setting.btnSwitchMusic.GetComponent<UISprite>().spriteName);
            Assert.Equal("switch_close", s.setting.btnSwitchSound.GetComponent<UISprite>().spriteName);
            Assert.False(s.scene.audioMusic.isPlaying);
            Build.Click(s.setting.btnSwitchMusic);
            Assert.True(s.scene.audioMusic.isPlaying);

            Build.Click(s.setting.btnHelp);
            // Help closes the settings dialog and opens the help dialog.
            Assert.False(s.setting.gameObject.activeSelf);
            Assert.True(s.help.gameObject.activeSelf);

            Build.Click(s.menu.btnSetting);
            Build.Click(s.setting.btnSwitchUser);
            World.Seconds(0.5f);
            Assert.False(UserInfo.isConnect);
            Assert.True(s.scene.pnlMain.activeSelf);
            Assert.False(s.scene.pnlGameMenu.activeSelf);
            // Switching user drops the client connection at once. The server clears the account's
            // hall connection shortly after.
            World.Until(() => server.FindAccount("alice1").hall == null, "the dropped connection");
        }

        [Fact]
        public void PhoneLockFollowsTheReply()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnSetting);
            Assert.Equal("unlock", s.setting.btnLock.GetComponent<UISprite>().spriteName);
            Build.Click(s.setting.btnLock);
            // Each click waits for the server's reply. The client flag, the account's locked flag
            // and the sprite must all follow it.
            World.Until(() => UserInfo.isPhoneLock, "the lock reply");
            Assert.True(a.locked);
            Assert.Equal("lock", s.setting.btnLock.GetComponent<UISprite>().spriteName);
            Build.Click(s.setting.btnLock);
            World.Until(() => !UserInfo.isPhoneLock, "the unlock reply");
            Assert.False(a.locked);
            Assert.Equal("unlock", s.setting.btnLock.GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void UserInfoShowsThePlayer()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            a.nickName = "爱丽丝";
            // boy 0 shows the "user_Woman" photo sprite.
            a.boy = 0;
            a.phone = "13912345678";
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnUserInfo);
            Assert.Equal(a.id.ToString(), s.userInfo.lblUserID.text);
            Assert.Equal("爱丽丝", s.userInfo.lblUserName.text);
            Assert.Equal("13912345678", s.userInfo.lblUserPhoneNum.text);
            Assert.Equal("user_Woman", s.userInfo.sptUserPhoto.spriteName);
        }

        [Fact]
        public void ChargeReachesPayManagerAndCreditsNothing()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnCharge_1);
            Build.Click(s.charge.btnGoods_2);
            ChoisePayMode pay = s.charge.payMode;
            Assert.True(pay.gameObject.activeSelf);
            Assert.Equal("米乐汇18万金币", pay.transform.Find("lblGoodName").GetComponent<UILabel>().text);
            Assert.Equal("18元", pay.transform.Find("lblGoodPrice").GetComponent<UILabel>().text);
            Build.Click(pay.transform.Find("btnAlipay").gameObject);
            Assert.False(pay.gameObject.activeSelf);
            Build.Click(s.charge.btnGoods_1);
            Build.Click(pay.transform.Find("btnWxpay").gameObject);
            World.Seconds(1);
            // After both pay buttons, no exception is logged, payCash stays 0 and a
            // "pluginManager" object exists.
            Assert.Empty(EngineHost.LoggedExceptions);
            Assert.Equal(0, UserInfo.payCash);
            Assert.NotNull(GameObject.Find("pluginManager"));
        }

        [Fact]
        public void VersionPromptFollowsTheServersVersion()
        {
            server.AddAccount("alice1", "secret1", 5000);
            string[] versions = { "1.7.0", "1.6.3", "1.0000.9", "1.6.0" };
            // Paired with versions by index. "1.7.0" shows the update dialog with tip_1, "1.6.3"
            // shows it without tip_1, and the last two show no dialog.
            bool?[] forced = { true, false, null, null };
            for (int i = 0; i < versions.Length; i++)
            {
                server.version = versions[i];
                HallScene s = LoggedIn("alice1", "secret1");
                World.Until(() => UserInfo.newVersion == versions[i], "the version reply");
                World.Frames(2);
                Assert.Equal(forced[i].HasValue, s.versionUpdate.gameObject.activeSelf);
                if (forced[i].HasValue) Assert.Equal(forced[i].Value, s.versionUpdate.tip_1.activeSelf);
                // Fresh resets between versions, so each pass logs in again from a clean state.
                Fresh();
            }
        }

        [Fact]
        public void SystemNoticeShowsTheServersText()
        {
            server.AddAccount("alice1", "secret1", 5000);
            // A notice set before login shows on arrival; server.Notice later pushes a replacement
            // into the same label.
            server.notice = "欢迎新玩家";
            HallScene s = LoggedIn("alice1", "secret1");
            World.Until(() => s.menu.systemMSG.transform.Find("Panel/lblMessage").GetComponent<UILabel>().text == "欢迎新玩家", "the first notice");
            server.Notice("今晚十点维护");
            World.Until(() => s.menu.systemMSG.transform.Find("Panel/lblMessage").GetComponent<UILabel>().text == "今晚十点维护", "the notice");
        }

        [Fact]
        public void RefusedConnectionShowsTheErrorWhoseConfirmReloadsTheLogin()
        {
            // The server is stopped before the scene loads, so login fails with the connection
            // error and the connect tip hides. Its confirm reloads SceneLogin with isSwitchUser
            // set.
            server.Stop();
            HallScene s = new HallScene().Load();
            s.login.inputUserName.value = "alice1";
            s.login.inputPassword.value = "secret1";
            Build.Click(s.login.btnLogin);
            World.Until(() => s.tipConnectError.gameObject.activeSelf, "the connection error");
            Assert.False(s.scene.tipConnect.activeSelf);
            Build.Click(s.tipConnectError.btnConfirm);
            World.Frames(1);
            Assert.Equal("SceneLogin", Application.loadedLevelName);
            Assert.True(UserInfo.isSwitchUser);
        }

        [Fact]
        public void BackLeavesTheRoomPageThenLogsOut()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = InGame("alice1", "secret1", 10900200, "5000");
            // The first back goes from the room grid to the game grid and keeps the connection.
            // The second disconnects and returns to the login dialog.
            Build.Click(s.menu.btnReturn);
            World.Seconds(0.5f);
            Assert.True(s.scene.pnlGameGrid.activeSelf);
            Assert.False(s.scene.pnlRoomGrid.activeSelf);
            Assert.True(UserInfo.isConnect);

            Build.Click(s.menu.btnReturn);
            World.Seconds(0.5f);
            Assert.False(UserInfo.isConnect);
            Assert.False(s.scene.pnlGameMenu.activeSelf);
            Assert.True(s.scene.pnlMain.activeSelf);
            Assert.True(s.login.gameObject.activeSelf);
        }
    }
}
