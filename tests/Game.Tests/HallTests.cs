/*
 * Drives the hall's login scene against the test server that ServerTest supplies. Each test adds
 * accounts on that server, clicks the scene's controls through Build.Click and lets World run
 * frames or seconds until the scene reacts. The tests cover password and SMS-code login,
 * auto-login from saved PlayerPrefs, registration, the game and room lists, the jump into a game
 * scene, and how GameHall reports lost connections. World.Until takes a condition and a
 * description, and the asserts after it run only once the condition holds, so the order of steps
 * inside each test matters.
 */
using System;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class HallTests : ServerTest
    {
        [Fact]
        public void LoginSavesTheNameAndShowsTheGameMenu()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            // After LoggedIn the main panel is hidden. The test never wrote the saved name and
            // password to PlayerPrefs, so they must come from the login itself.
            HallScene s = LoggedIn("alice1", "secret1");
            Assert.False(s.scene.pnlMain.activeSelf);
            Assert.Equal("alice1", PlayerPrefs.GetString("userName"));
            Assert.Equal("secret1", PlayerPrefs.GetString("userPassword"));
            Assert.Equal("alice1", s.menu.btnUserInfo.transform.Find("lblPlayerName").GetComponent<UILabel>().text);
            // The ID label is the prefix plus the id the server gave the account, so it follows
            // whatever id AddAccount hands out.
            Assert.Equal("ID:" + a.id, s.menu.btnUserInfo.transform.Find("lblPlayerID").GetComponent<UILabel>().text);
        }

        [Fact]
        public void LoginFailuresShowTheirTexts()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = new HallScene().Load();
            s.login.inputUserName.value = "alice1";
            s.login.inputPassword.value = "wrong1";
            Build.Click(s.login.btnLogin);
            // s.Tip stays null until the server answers. This first failure is a known name with a
            // wrong password, and the main panel stays up afterwards.
            World.Until(() => s.Tip != null, "the failure tip");
            Assert.Equal("登录失败，密码错误！", s.Tip);
            Assert.True(s.scene.pnlMain.activeSelf);

            // Confirming the tip clears s.Tip; otherwise the next Until would pass at once on the
            // old text. The second try keeps the wrong password but names an account the server
            // does not have.
            Build.Click(s.tipMSG.btnConfirm);
            s.login.inputUserName.value = "nobody1";
            Build.Click(s.login.btnLogin);
            World.Until(() => s.Tip != null, "the failure tip");
            Assert.Equal("登录失败，用户名错误！", s.Tip);
            Assert.False(s.scene.pnlGameMenu.activeSelf);
        }

        [Fact]
        public void AutoLoginConnectsAndShowsTheGameMenu()
        {
            server.AddAccount("alice1", "secret1", 5000);
            PlayerPrefs.SetString("userName", "alice1");
            PlayerPrefs.SetString("userPassword", "secret1");
            PlayerPrefs.SetInt("isRememberPassword", 1);
            PlayerPrefs.SetInt("isAutoLogin", 1);
            HallScene s = new HallScene().Load();
            // With the name and password saved and both the remember and auto-login flags at 1,
            // loading the scene alone logs in, with no click at all.
            World.Until(() => s.scene.pnlGameMenu.activeSelf, "the game menu");
            Assert.False(s.scene.pnlMain.activeSelf);
            Assert.Equal("alice1", UserInfo.userAccount);
        }

        [Fact]
        public void SmsCodeLoginSendsTheRequestAndLogsInWithTheCode()
        {
            Account a = server.AddAccount("carol1", "secret1", 5000);
            // smsRequired makes the server answer a correct password with a request for a code
            // instead of completing the login.
            a.smsRequired = true;
            HallScene s = new HallScene().Load();
            s.login.inputUserName.value = "carol1";
            s.login.inputPassword.value = "secret1";
            Build.Click(s.login.btnLogin);
            World.Until(() => s.tipMobileCode.gameObject.activeSelf, "the SMS code tip");
            // The get-code button starts disabled and is enabled again after 16 seconds, so the
            // cooldown on entry is no longer than that.
            Assert.False(s.tipMobileCode.btnGetCode.isEnabled);

            World.Seconds(16);
            Assert.True(s.tipMobileCode.btnGetCode.isEnabled);
            // A click disables the button again, and one frame later a fresh countdown shows whose
            // label begins with 30s.
            Build.Click(s.tipMobileCode.btnGetCode);
            World.Frames(1);
            Assert.False(s.tipMobileCode.btnGetCode.isEnabled);
            Assert.StartsWith("30s", s.tipMobileCode.lblTimer.text);
            // The server keeps the code it generated on the account, and the test types that code
            // back in.
            World.Until(() => a.smsCode != null, "the code request");

            s.tipMobileCode.inputMobileCode.value = a.smsCode;
            Build.Click(s.tipMobileCode.btnConfirm);
            World.Until(() => s.scene.pnlGameMenu.activeSelf, "the game menu");
            // Half a second after the menu shows, the code tip is gone as well.
            World.Seconds(0.5f);
            Assert.False(s.tipMobileCode.gameObject.activeSelf);
            Assert.False(s.scene.pnlMain.activeSelf);
            Assert.Equal("carol1", PlayerPrefs.GetString("userName"));
        }

        [Fact]
        public void RegisterChecksTheFormThenRegistersAndLogsIn()
        {
            server.AddAccount("taken12", "secret1", 0);
            HallScene s = new HallScene().Load();
            Build.Click(s.login.btnRegister);
            World.Frames(1);
            DlgRegister r = s.register;
            r.inputAccount_android.value = "newbie1";
            r.inputUserName_android.value = "新人玩家";
            r.inputUserPhoneNum_android.value = "13800000000";
            r.inputPassword_android.value = "secret1";
            // The repeated password differs from the password, so the first confirm fails without
            // any network use. The tip is set within the same call, and five frames later there is
            // still no connection.
            r.inputRepassword_android.value = "secret2";
            Build.Click(r.btnConfirm);
            Assert.Equal("两次密码不一致", s.Tip);
            World.Frames(5);
            Assert.False(UserInfo.isConnect);
            Build.Click(s.tipMSG.btnConfirm);

            // Second round: the passwords now match, but the account name is one the server
            // already holds, so this failure comes back from the server.
            r.inputAccount_android.value = "taken12";
            r.inputRepassword_android.value = "secret1";
            Build.Click(r.btnConfirm);
            World.Until(() => s.Tip != null, "the failure tip");
            Assert.Equal("注册失败，此帐号已存在！", s.Tip);
            Build.Click(s.tipMSG.btnConfirm);

            r.inputAccount_android.value = "newbie1";
            Build.Click(r.btnConfirm);
            World.Until(() => s.scene.pnlGameMenu.activeSelf, "the game menu");
            // The account now exists on the server with the nickname typed into the form, and
            // UserInfo takes its id and nickname from that account.
            Account a = server.FindAccount("newbie1");
            Assert.Equal("新人玩家", a.nickName);
            Assert.Equal(a.id, UserInfo.userID);
            Assert.Equal("新人玩家", UserInfo.userName);
        }

        [Fact]
        public void ChoosingAGameListsItsRoomsAndCoins()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            // games is keyed by game id. The wait needs the room grid up and the connect tip gone,
            // and half a second more passes before the rooms are read.
            Build.Click(s.games[10900200]);
            World.Until(() => s.scene.pnlRoomGrid.activeSelf && !s.scene.tipConnect.activeSelf, "the room grid");
            World.Seconds(0.5f);
            BtnRoom[] rooms = s.roomGrid.container.GetComponentsInChildren<BtnRoom>();
            Assert.Single(rooms);
            Assert.Equal("二人牛牛初级场", rooms[0].lblRoomName.text);
            // The room's 1000 coin limit is shown in the asserted short form, and the coin label
            // switches to the account's 5000 for this game.
            Assert.Equal("(1千)", rooms[0].lblCoinLimit.text);
            World.Until(() => s.menu.lblCoinCount.text == "5000", "the coins for the game");
            Assert.False(s.scene.pnlGameGrid.activeSelf);
        }

        [Fact]
        public void EnteringARoomOrQuickStartLoadsTheGameScene()
        {
            server.AddAccount("alice1", "secret1", 5000);
            HallScene s = LoggedIn("alice1", "secret1");
            Build.Click(s.menu.btnSafeBox);
            World.Frames(2);
            // Opening the safe box and then clicking quick start still reaches the four-player
            // game. gameID and roomPort come from the server's entry for 10900400, and roomIP is
            // the loopback address.
            Build.Click(s.menu.btnStartGame);
            World.Until(() => Application.loadedLevelName == "SceneNiuNiu4", "the four-player scene");
            Assert.Equal(10900400u, UserInfo.gameID);
            Assert.Equal((uint)server.GameById(10900400).port, UserInfo.roomPort);
            Assert.Equal("127.0.0.1", UserInfo.roomIP);
            // Back from the game, the login scene lists the game's rooms again, every time.
            for (int i = 0; i < 3; i++)
            {
                Application.LoadLevel("SceneLogin");
                World.Frames(1);
                s = new HallScene().Load();
                World.Until(() => s.roomGrid.container.childCount > 0, "the four-player room list");
                Application.LoadLevel("SceneNiuNiu4");
                World.Frames(1);
            }
            // The hall outlives the scene: none of its handlers is left on a destroyed object.
            foreach (FieldInfo f in typeof(GameHall).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(GameHall.Instance) is Delegate d)
                    Assert.All(d.GetInvocationList(), h => Assert.False(h.Target is MonoBehaviour mb && mb == null, f.Name));

            // isConnect is cleared so the next login does not find the hall already marked as
            // connected.
            UserInfo.isConnect = false;
            s = LoggedIn("alice1", "secret1");
            Build.Click(s.games[10900600]);
            World.Until(() => s.roomGrid.container.childCount > 0, "the room list");
            // Clicking the first room of game 10900600 loads the TongBi scene, with that game's
            // port and room id 3.
            Build.Click(s.roomGrid.container.GetChild(0).gameObject);
            World.Until(() => Application.loadedLevelName == "SceneNiuNiuTongBi", "the TongBi scene");
            Assert.Equal((uint)server.GameById(10900600).port, UserInfo.roomPort);
            Assert.Equal(3u, UserInfo.roomID);
        }
    

        [Fact]
        public void FailedConnectionsAfterADeliberateDisconnectAreReported()
        {
            HallScene s = new HallScene().Load();
            GameHall hall = GameHall.Instance;
            hall.ConnectToServer("127.0.0.1", server.HallPort);
            World.Until(() => UserInfo.isConnect, "the connection");
            // A deliberate BreakConnect must not raise the error tip. The 30 frames give any late
            // report time to appear.
            hall.BreakConnect();
            World.Frames(30);
            Assert.False(s.tipConnectError.gameObject.activeSelf);
            hall.ConnectToServer("127.0.0.1", server.HallPort);
            World.Until(() => UserInfo.isConnect, "the connection");
            // Stopping the server is a loss nobody asked for, and that one does show the tip.
            server.Stop();
            World.Until(() => s.tipConnectError.gameObject.activeSelf, "the connection error");
            // Broken on purpose with the connection already gone: the next failure is still reported.
            s.tipConnectError.gameObject.SetActive(false);
            hall.BreakConnect();
            hall.ConnectToServer("127.0.0.1", server.HallPort);
            World.Until(() => s.tipConnectError.gameObject.activeSelf, "the connection error");
        }
    }
}
