/*
 * Builds the two-player game scene in code as a GameObject tree for the tests. The root holds the
 * game's scripts, the table with four bet buttons, two Card hands, a timer, the menu bar and every
 * dialog and tip, and the scene script is given a reference to each of them. Everything the game
 * itself switches on starts inactive, so a test can read a control's visibility as the game's
 * decision. Load then activates the root and runs one frame.
 */
using System.Linq;
using UnityEngine;

namespace GameTests
{
    /// <summary>SceneNiuNiu2's objects: the game's root scripts, the table panel, the menu bar, tips and dialogs.</summary>
    class NiuNiu2Scene
    {
        public GameObject root;
        public SceneNiuNiu2 scene;
        public PnlGameNiuNiu2 table;
        public PnlMainSceneNiuNiu2 bar;
        public Card myCards, otherCards;
        public DlgSettingSceneNiuNiu2 setting;
        public DlgChargeSceneNiuNiu2 charge;

        public NiuNiu2Scene()
        {
            root = Build.Node(null, "SceneNiuNiu2");
            Transform r = root.transform;
            Build.Add<GameBase>(r, "GameBase");
            Build.Add<GameNiuNiu2>(r, "GameNiuNiu2");
            scene = Build.Add<SceneNiuNiu2>(r, "SceneNiuNiu2");
            scene.clip = new AudioClip();
            table = Build.Add<PnlGameNiuNiu2>(r, "PnlGameNiuNiu2");
            // Each bet button gets a child named Label, and the tests read the amount from it by
            // that name. GetComponentsInChildren(true) also finds the buttons while they are
            // inactive.
            for (int i = 0; i < 4; i++) Build.Add<UILabel>(Build.Add<BtnBet>(table.transform, "btnBet_" + i).transform, "Label");
            table.btnBet = table.GetComponentsInChildren<BtnBet>(true);
            Build.Fill(Build.Add<TimeCount>(r, "timeCount"));
            // timeCount is built under the root, not under the table, and is then handed to the
            // table by lookup.
            table.timeCount = r.Find("timeCount").gameObject;
            myCards = Build.Fill(Build.Add<Card>(table.transform, "cardMy"));
            otherCards = Build.Fill(Build.Add<Card>(table.transform, "cardOther"));
            // Every card sprite starts as 0. The tests use that value to tell a card the game has
            // not set from one it has.
            foreach (UISprite c in myCards.card.Concat(otherCards.card)) c.spriteName = "0";
            table.cardMy = myCards.transform;
            table.cardOther = otherCards.transform;
            Build.Fill(table);
            table.lblMyResult.gameObject.AddComponent<CoinResult>();
            table.lblOtherResult.gameObject.AddComponent<CoinResult>();
            bar = Build.Fill(Build.Add<PnlMainSceneNiuNiu2>(r, "PnlMain"));

            setting = Build.Fill(Build.Add<DlgSettingSceneNiuNiu2>(r, "dlgSetting"));
            charge = Build.Fill(Build.Add<DlgChargeSceneNiuNiu2>(r, "dlgCharge"));
            scene.dlgSetting = setting.gameObject;
            scene.dlgCharge = charge.gameObject;
            scene.dlgHelp = Build.Fill(Build.Add<DlgHelp>(r, "dlgHelp")).gameObject;
            scene.tipMsg = Build.Fill(Build.Add<TipMsgNiuNiu2>(r, "tipMsg")).gameObject;
            scene.tipQuit = Build.Fill(Build.Add<TipQuit>(r, "tipQuit")).gameObject;
            scene.tipCoin = Build.Fill(Build.Add<TipCoin>(r, "tipCoin")).gameObject;
            scene.tipConnectError = Build.Fill(Build.Add<TipConnectError>(r, "tipConnectError")).gameObject;
            TipConnect tipConnect = Build.Add<TipConnect>(r, "tipConnect");
            // TipConnect is given the error tip before Build.Fill runs on the scene.
            tipConnect.tipConnectError = scene.tipConnectError;
            scene.tipConnect = tipConnect.gameObject;
            Build.Fill(scene);

            foreach (GameObject hidden in new[] { scene.dlgSetting, scene.dlgCharge, scene.dlgHelp, scene.tipMsg, scene.tipQuit, scene.tipCoin, scene.tipConnectError,
                table.btnStart.gameObject, table.btnSwitchDesk.gameObject, table.btnHog.gameObject, table.btnUnHog.gameObject, table.btnShowDown.gameObject,
                table.lblMyBetCount.gameObject, table.lblOtherBetCount.gameObject, table.lblMyResult.gameObject, table.lblOtherResult.gameObject,
                table.timeCount, table.myPrepareFlag, table.otherPrepareFlag, table.cardMy.gameObject, table.cardOther.gameObject,
                table.effectWin, table.effectLost, table.otherPlayerUserInfo.gameObject, myCards.sptResult, otherCards.sptResult, myCards.effectNiu10, otherCards.effectNiu10 })
                hidden.SetActive(false);
            // The bet buttons are hidden apart from the list above, because the table holds them
            // as an array.
            foreach (BtnBet b in table.btnBet) b.gameObject.SetActive(false);
        }

        public NiuNiu2Scene Load()
        {
            // Load returns the same object, so a test can write new NiuNiu2Scene().Load().
            root.SetActive(true);
            World.Frames(1);
            return this;
        }

        /// <summary>
        /// Shown reads activeSelf only, so a control counts as shown even when a parent of it is
        /// inactive.
        /// </summary>
        public bool Shown(Component c) { return c.gameObject.activeSelf; }
        public bool Shown(GameObject go) { return go.activeSelf; }
    }
}
