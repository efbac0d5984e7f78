/*
 * Builds the NiuNiu4 scene's object tree in code for tests. It creates a root holding the game,
 * scene and table components, then four seats' worth of user panels, cards, result labels, stake
 * labels, bet buttons and prepare flags, plus the dialogs and tips the scene points at. The
 * constructor wires each built object into the fields the scene and table read, then deactivates
 * whatever should start hidden. Load activates the root and runs one frame; tests then poll
 * visibility through Shown and map server chairs to screen seats with Screen.
 */
using System.Linq;
using UnityEngine;

namespace GameTests
{
    /// <summary>SceneNiuNiu4's objects; screen seat i shows chair (chairID + i) % 4.</summary>
    class NiuNiu4Scene
    {
        public GameObject root;
        public SceneNiuNiu4 scene;
        public PnlGameNiuNiu4 table;
        public PnlMainNiuNiu4 bar;
        public DlgSettingNiuNiu4 setting;
        /// <summary>
        /// Indexed by screen seat, not by chair, and seat 0 is the local player. For example, with
        /// chairID 2, chair 3 sits at seat (3 - 2 + 4) % 4 = 1 and chair 1 at seat 3.
        /// </summary>
        public PnlUserInfo[] users = new PnlUserInfo[4];
        public Card[] cards = new Card[4];

        public NiuNiu4Scene()
        {
            root = Build.Node(null, "SceneNiuNiu4");
            Transform r = root.transform;
            Build.Add<GameBase>(r, "GameBase");
            Build.Add<GameNiuNiu4>(r, "GameNiuNiu4");
            scene = Build.Add<SceneNiuNiu4>(r, "SceneNiuNiu4");
            scene.bgMusic = new AudioClip();
            table = Build.Add<PnlGameNiuNiu4>(r, "PnlGameNiuNiu4");
            Transform t = table.transform;
            for (int i = 0; i < 4; i++)
            {
                users[i] = Build.Fill(Build.Add<PnlUserInfo>(t, "userInfo_" + i));
                cards[i] = Build.Fill(Build.Add<Card>(t, "card_" + i));
                foreach (UISprite c in cards[i].card) c.spriteName = "0";
                // The result node carries both a CoinResult and a UILabel, because the tests read
                // the settled amount as result[seat].GetComponent<UILabel>().text.
                Build.Add<CoinResult>(t, "result_" + i).gameObject.AddComponent<UILabel>();
                Build.Add<UILabel>(t, "betCount_" + i);
                // Each bet button gets a child named exactly "Label", which the tests look up by
                // that name to read the stake it offers.
                Build.Add<UILabel>(Build.Add<BtnBet>(t, "btnBet_" + i).transform, "Label");
                Build.Node(t, "prepareFlag_" + i);
            }
            // The table keeps GameObjects rather than components, so the built components are
            // projected to their objects.
            table.userInfo = users.Select(u => u.gameObject).ToArray();
            table.card = cards.Select(c => c.gameObject).ToArray();
            // Each of the four arrays is set by reflection, by public field name, from the nodes
            // name_0 to name_3 found under the table. This has to run after the loop that creates
            // those nodes, or Find returns null. If a field is renamed, GetField returns null and
            // SetValue throws.
            foreach (string n in new[] { "prepareFlag", "betCount", "result", "btnBet" })
                typeof(PnlGameNiuNiu4).GetField(n).SetValue(table, Enumerable.Range(0, 4).Select(i => t.Find(n + "_" + i).gameObject).ToArray());
            // The timer is built under the root, not under the table.
            table.timeCount = Build.Fill(Build.Add<TimeCount>(r, "timeCount")).gameObject;
            Build.Fill(table);
            bar = Build.Fill(Build.Add<PnlMainNiuNiu4>(r, "PnlMain"));

            setting = Build.Fill(Build.Add<DlgSettingNiuNiu4>(r, "dlgSetting"));
            scene.dlgSetting = setting.gameObject;
            scene.dlgCharge = Build.Fill(Build.Add<DlgChargeSceneNiuNiu2>(r, "dlgCharge")).gameObject;
            scene.dlgHelp = Build.Fill(Build.Add<DlgHelp>(r, "dlgHelp")).gameObject;
            scene.tipMsg = Build.Fill(Build.Add<TipMSGNiuNiu4>(r, "tipMsg")).gameObject;
            scene.tipQuit = Build.Fill(Build.Add<TipQuit>(r, "tipQuit")).gameObject;
            scene.tipCoin = Build.Fill(Build.Add<TipCoin>(r, "tipCoin")).gameObject;
            scene.tipConnectError = Build.Fill(Build.Add<TipConnectError>(r, "tipConnectError")).gameObject;
            // tipConnect gets its error tip by hand instead of through Fill. It is not in the
            // hidden list below, so it starts active.
            TipConnect tipConnect = Build.Add<TipConnect>(r, "tipConnect");
            tipConnect.tipConnectError = scene.tipConnectError;
            scene.tipConnect = tipConnect.gameObject;
            Build.Fill(scene);

            // Hides the dialogs and tips, the table's buttons and effects, every per-seat flag,
            // stake label, card, result and bet button, each card's result sprite and niu10
            // effect, each user's banker flag, and every user panel except seat 0. The tests then
            // wait for the game to show these again.
            foreach (GameObject hidden in new[] { scene.dlgSetting, scene.dlgCharge, scene.dlgHelp, scene.tipMsg, scene.tipQuit, scene.tipCoin, scene.tipConnectError,
                table.btnStart.gameObject, table.btnSwitchDesk.gameObject, table.btnSwitchDesk_2.gameObject, table.btnHog.gameObject, table.btnGrabHog.gameObject,
                table.btnUnHog.gameObject, table.btnShowDown.gameObject, table.lblGameTip.gameObject, table.timeCount, table.effectWin, table.effectLost }
                .Concat(table.prepareFlag).Concat(table.betCount).Concat(table.card).Concat(table.result).Concat(table.btnBet).Concat(table.userInfo.Skip(1))
                .Concat(cards.Select(c => c.sptResult)).Concat(cards.Select(c => c.effectNiu10)).Concat(users.Select(u => u.flagHog)))
                hidden.SetActive(false);
        }

        /// <summary>
        /// Activates the root and steps one frame so the components start. It returns this, which
        /// allows new NiuNiu4Scene().Load().
        /// </summary>
        public NiuNiu4Scene Load()
        {
            root.SetActive(true);
            World.Frames(1);
            return this;
        }

        /// <summary>The screen seat that shows the given chair.</summary>
        public static int Screen(int chair) { return (chair - (int)UserInfo.chairID + 4) % 4; }

        /// <summary>
        /// Uses activeSelf, so an object counts as shown even when a parent of it is inactive.
        /// </summary>
        public bool Shown(Component c) { return c.gameObject.activeSelf; }
        public bool Shown(GameObject go) { return go.activeSelf; }
    }
}
