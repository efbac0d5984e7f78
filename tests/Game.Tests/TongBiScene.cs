/*
 * Builds an inactive copy of the NiuNiu TongBi scene for client tests, with six seat slots on the
 * table and the scene's dialogs and tips hooked into its fields. The constructor hides nearly
 * everything, so a test can tell what the game code has shown by checking `activeSelf`. `Load`
 * then turns the root on and runs one frame. `Slot` maps a server station to the slot index used
 * for `users`, `cards` and the table's per-slot arrays.
 */
using System.Linq;
using UnityEngine;

namespace GameTests
{
    /// <summary>SceneNiuNiuTongBi's objects; screen slot (station - chair) mod 6 shows a station.</summary>
    class TongBiScene
    {
        public GameObject root;
        public SceneNiuNiuTongBi scene;
        public PnlGameNiuNiuTongBi table;
        public PnlMainNiuNiuTongBi bar;
        public DlgSettingNiuNiuTongBi setting;
        /// <summary>
        /// Indexed by screen slot, not station. Slot 0 is the local player's own seat.
        /// </summary>
        public PnlUserInfo[] users = new PnlUserInfo[6];
        public CardNiuNiuTongBi[] cards = new CardNiuNiuTongBi[6];

        public TongBiScene()
        {
            root = Build.Node(null, "SceneNiuNiuTongBi");
            Transform r = root.transform;
            Build.Add<GameBase>(r, "GameBase");
            Build.Add<GameNiuNiuTongBi>(r, "GameNiuNiuTongBi");
            scene = Build.Add<SceneNiuNiuTongBi>(r, "SceneNiuNiuTongBi");
            scene.bgMusic = new AudioClip();
            table = Build.Add<PnlGameNiuNiuTongBi>(r, "PnlGameNiuNiuTongBi");
            Transform t = table.transform;
            for (int i = 0; i < 6; i++)
            {
                users[i] = Build.Fill(Build.Add<PnlUserInfo>(t, "userInfo_" + i));
                cards[i] = Build.Fill(Build.Add<CardNiuNiuTongBi>(t, "card_" + i));
                Build.Add<UILabel>(t, "lblResult_" + i);
                Build.Node(t, "lblResult_" + i + "/Sprite");
                Build.Add<UILabel>(t, "lblBetCount_" + i);
                Build.Add<EffectWin_TB>(t, "effect_" + i);
                Build.Node(t, "sptPrepareFlag_" + i);
                Build.Node(t, "showCardFlag_" + i);
            }
            // The table's arrays keep the same slot order as `users` and `cards`, so index i
            // refers to one seat everywhere.
            table.userInfo = users.Select(u => u.gameObject).ToArray();
            table.card = cards.Select(c => c.gameObject).ToArray();
            // Sets each named public array field to the six children called name_0 through name_5,
            // in slot order. If a field with that name no longer exists, `GetField` returns null
            // and `SetValue` throws.
            foreach (string n in new[] { "sptPrepareFlag", "lblBetCount", "lblResult", "showCardFlag", "effect" })
                typeof(PnlGameNiuNiuTongBi).GetField(n).SetValue(table, Enumerable.Range(0, 6).Select(i => t.Find(n + "_" + i).gameObject).ToArray());
            table.timeCount = Build.Fill(Build.Add<TimeCount>(r, "timeCount")).gameObject;
            Build.Fill(table);
            table.btnUnCol.gameObject.AddComponent<BoxCollider>();
            Build.Fill(table.btnUnCol.gameObject.AddComponent<BtnUnColAnim_TB>());
            bar = Build.Fill(Build.Add<PnlMainNiuNiuTongBi>(r, "PnlMain"));

            setting = Build.Fill(Build.Add<DlgSettingNiuNiuTongBi>(r, "dlgSetting"));
            scene.dlgSetting = setting.gameObject;
            scene.dlgCharge = Build.Fill(Build.Add<DlgChargeSceneNiuNiu2>(r, "dlgCharge")).gameObject;
            scene.dlgHelp = Build.Fill(Build.Add<DlgHelp>(r, "dlgHelp")).gameObject;
            scene.tipMsg = Build.Fill(Build.Add<TipMSGNiuNiuTongBi>(r, "tipMsg")).gameObject;
            scene.tipQuit = Build.Fill(Build.Add<TipQuit>(r, "tipQuit")).gameObject;
            scene.tipCoin = Build.Fill(Build.Add<TipCoin>(r, "tipCoin")).gameObject;
            scene.tipConnectError = Build.Fill(Build.Add<TipConnectError>(r, "tipConnectError")).gameObject;
            TipConnect tipConnect = Build.Add<TipConnect>(r, "tipConnect");
            tipConnect.tipConnectError = scene.tipConnectError;
            scene.tipConnect = tipConnect.gameObject;
            Build.Fill(scene);

            // Everything listed starts inactive. The exception is the first user panel, which
            // `Skip(1)` leaves on so the local player's own panel stays visible. Every other
            // `Shown` check therefore starts false until the game code turns that object on.
            foreach (GameObject hidden in new[] { scene.dlgSetting, scene.dlgCharge, scene.dlgHelp, scene.tipMsg, scene.tipQuit, scene.tipCoin, scene.tipConnectError,
                table.btnStart.gameObject, table.btnSwitchDesk.gameObject, table.btnShowDown.gameObject, table.lblGameTip.gameObject, table.timeCount }
                .Concat(table.sptPrepareFlag).Concat(table.lblBetCount).Concat(table.card).Concat(table.lblResult).Concat(table.showCardFlag)
                .Concat(table.effect).Concat(table.userInfo.Skip(1)).Concat(cards.Select(c => c.sptResult)).Concat(cards.Select(c => c.effect))
                .Concat(users.Select(u => u.flagHog)))
                hidden.SetActive(false);
        }

        public TongBiScene Load()
        {
            // The single frame at 1/60 s is the first time any component on the scene runs.
            root.SetActive(true);
            World.Frames(1);
            return this;
        }

        /// <summary>The screen slot that shows the given station.</summary>
        public static int Slot(int station) { return (station - (int)UserInfo.chairID + 6) % 6; }

        /// <summary>
        /// `activeSelf` ignores the parents, so a child counts as shown even when an ancestor is
        /// off.
        /// </summary>
        public bool Shown(Component c) { return c.gameObject.activeSelf; }
        public bool Shown(GameObject go) { return go.activeSelf; }
    }
}
