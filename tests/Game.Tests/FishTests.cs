using System.Collections.Generic;
using System.Linq;
using cyteLix.Net.protcol;
using GameServer;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class FishTests : ServerTest
    {
        const uint Id = 70601800;
        readonly List<string> log = new List<string>();

        public FishTests()
        {
            server.Log = s => { lock (log) log.Add(s); };
            server.fishSeconds = 1000;
        }

        FishScene Enter(Account a)
        {
            LogIn(a.name, "secret1");
            ChooseRoom(Game.FishGame);
            FishScene s = new FishScene().Load();
            World.Until(() => FishGameController.Instance.isInit && s.Sub("TaskPanel").gameObject.activeSelf, "the game config and the tasks");
            return s;
        }

        [Fact]
        public void EnteringBuildsTheSeatsAndAppliesTheConfig()
        {
            Account a = server.AddAccount("alice1", "secret1", 5000);
            FishScene s = Enter(a);
            Assert.Equal(8, PlayerController.list.Count);
            Assert.Equal((int)UserInfo.chairID, PlayerController.currentPlayer.chairID);
            Assert.False(s.hud.parent.Find("Loading").gameObject.activeSelf);
            Assert.Equal(server.minBullet, FishGameController.gameConfig.minBullet);
            Assert.Equal("bgm_1", s.audio.transform.Find("BGM").GetComponent<AudioSource>().clip.name);
            Assert.Equal("5000", s.Hud("UserInfo/coin").GetComponent<UILabel>().text);
            Assert.True(s.Hud("PosFlag").gameObject.activeSelf);
            Assert.False(s.Sub("MessageBox/LackCoin").gameObject.activeSelf);
        }
    }
}
