/*
 * Builds, in code, the object tree SceneLogin expects and keeps a typed handle to each panel for
 * the tests. An "Assets" root that persists across scene loads holds the GameHall and room-button
 * prefabs. A "SceneLogin" root holds the login panel, game menu, tips and dialogs. The constructor
 * creates each object with Build.Add and Build.Fill, assigns it into its parent panel's fields and
 * into SceneLogin's, and then deactivates the parts that start hidden. Load activates the root and
 * runs two frames. games maps game ids to their grid buttons, so tests click a game by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameTests
{
    /// <summary>
    /// The login scene's objects as SceneLogin wires them: the login panel with its dialogs, the game
    /// menu with the game grid, the room grid and the menu bar, the tips, and the prefabs.
    /// </summary>
    class HallScene
    {
        public GameObject root, assets;
        public SceneLogin scene;
        public DlgLogin login;
        public DlgRegister register;
        public PnlMenu menu;
        public PnlRoomGrid roomGrid;
        public TipMSG tipMSG;
        public TipMobileCode tipMobileCode;
        public TipConnectError tipConnectError;
        public DlgSetting setting;
        public DlgUserInfo userInfo;
        public DlgUserPassword userPassword;
        public DlgSafeBoxPassword safeBoxPassword;
        public DlgSafeBox safeBox;
        public SafeBoxPnlGet safeBoxGet;
        public SafeBoxPnlSave safeBoxSave;
        public SafeBoxPnlSend safeBoxSend;
        public DlgVersionUpdate versionUpdate;
        public DlgHelp help;
        public DlgCharge charge;
        /// <summary>
        /// Keyed by gameNameID and filled in the constructor; HallServiceTests clicks s.games[id].
        /// </summary>
        public readonly Dictionary<uint, BtnGame> games = new Dictionary<uint, BtnGame>();

        public HallScene()
        {
            assets = Build.Node(null, "Assets");
            // Kept out of scene unloading, so the GameHall and room prefabs outlive a reload of
            // SceneLogin.
            Object.DontDestroyOnLoad(assets);
            GameObject hallPrefab = Build.Node(assets.transform, "GameHall");
            hallPrefab.AddComponent<GameHall>();
            // The room button is built under Assets and handed to the room grid as its gameRoom
            // prefab.
            BtnRoom roomPrefab = Build.Fill(Build.Add<BtnRoom>(assets.transform, "gameRoom"));

            root = Build.Node(null, "SceneLogin");
            Transform r = root.transform;
            scene = root.AddComponent<SceneLogin>();
            scene.gameHall = hallPrefab;

            PnlMain pnlMain = Build.Add<PnlMain>(r, "pnlMain");
            login = Build.Fill(Build.Add<DlgLogin>(pnlMain.transform, "dlgLogin"));
            // Build.Fill fills the dialogs' fields. The named children added here and below are
            // placed by hand under objects it made.
            Build.Node(login.btnRememberPassword.transform, "Sprite");
            Build.Node(login.btnAutoLogin.transform, "Sprite");
            register = Build.Fill(Build.Add<DlgRegister>(pnlMain.transform, "dlgRegister"));
            foreach (UIInput input in new[] { register.inputAccount_android, register.inputPassword_android, register.inputRepassword_android, register.inputUserName_android, register.inputUserPhoneNum_android })
                Build.Node(input.transform, "lblTip");
            pnlMain.dlgLogin = login.gameObject;
            pnlMain.dlgRegister = register.gameObject;

            PnlGameMenu pnlGameMenu = Build.Add<PnlGameMenu>(r, "pnlGameMenu");
            PnlGameGrid gameGrid = Build.Add<PnlGameGrid>(pnlGameMenu.transform, "pnlGameGrid");
            // The order matters: buttons 0 to 3 are assigned below to the NiuNiu2, NiuNiu4, TongBi
            // and Fish fields. That makes 70601800 the fish game, the Id FishTests uses.
            uint[] ids = { 10900200, 10900400, 10900600, 70601800 };
            BtnGame[] buttons = new BtnGame[4];
            for (int i = 0; i < 4; i++)
            {
                buttons[i] = Build.Add<BtnGame>(gameGrid.transform, "btnEnterGame" + ids[i]);
                buttons[i].gameNameID = ids[i];
                games[ids[i]] = buttons[i];
            }
            // Each button goes into both the grid's field and the scene's field of the same name.
            gameGrid.btnEnterGameNiuNiu2 = scene.btnEnterGameNiuNiu2 = buttons[0].gameObject;
            gameGrid.btnEnterGameNiuNiu4 = scene.btnEnterGameNiuNiu4 = buttons[1].gameObject;
            gameGrid.btnEnterGameNiuNiuTongBi = scene.btnEnterGameNiuNiuTongBi = buttons[2].gameObject;
            gameGrid.btnEnterGameFish = scene.btnEnterGameFish = buttons[3].gameObject;
            roomGrid = Build.Fill(Build.Add<PnlRoomGrid>(pnlGameMenu.transform, "pnlRoomGrid"));
            roomGrid.gameRoom = roomPrefab.gameObject;
            pnlGameMenu.pnlGameGrid = gameGrid.gameObject;
            pnlGameMenu.pnlRoomGrid = roomGrid.gameObject;
            menu = Build.Fill(Build.Add<PnlMenu>(pnlGameMenu.transform, "pnlMenu"));
            foreach (string n in new[] { "lblPlayerName", "lblPlayerID" }) Build.Add<UILabel>(menu.btnUserInfo.transform, n);
            Build.Node(menu.btnUserInfo.transform, "userPhoto");
            Build.Add<UILabel>(menu.systemMSG.transform, "Panel/lblMessage");

            scene.pnlMain = pnlMain.gameObject;
            scene.pnlGameMenu = pnlGameMenu.gameObject;
            scene.pnlMenu = menu.gameObject;
            scene.pnlGameGrid = gameGrid.gameObject;
            scene.pnlRoomGrid = roomGrid.gameObject;
            scene.dlgLogin = login.gameObject;
            scene.dlgRegister = register.gameObject;

            tipMSG = Build.Fill(Build.Add<TipMSG>(r, "tipMSG"));
            tipConnectError = Build.Fill(Build.Add<TipConnectError>(r, "tipConnectError"));
            TipConnect tipConnect = Build.Add<TipConnect>(r, "tipConnect");
            tipConnect.tipConnectError = tipConnectError.gameObject;
            tipMobileCode = Build.Fill(Build.Add<TipMobileCode>(r, "tipMobileCode"));
            scene.tipMSG = tipMSG.gameObject;
            scene.tipConnect = tipConnect.gameObject;
            scene.tipConnectError = tipConnectError.gameObject;
            scene.tipMobileCode = tipMobileCode.gameObject;
            setting = Build.Fill(Build.Add<DlgSetting>(r, "dlgSetting"));
            userInfo = Build.Fill(Build.Add<DlgUserInfo>(r, "dlgUserInfo"));
            userPassword = Build.Fill(Build.Add<DlgUserPassword>(r, "dlgUserPassword"));
            safeBoxPassword = Build.Fill(Build.Add<DlgSafeBoxPassword>(r, "dlgSafeBoxPassword"));
            safeBox = Build.Fill(Build.Add<DlgSafeBox>(r, "dlgSafeBox"));
            safeBoxGet = Build.Fill(Build.Add<SafeBoxPnlGet>(safeBox.btnGet.transform, "pnlGet"));
            Build.Node(safeBoxGet.inputSafeBoxPassword.transform, "lblTip");
            safeBoxSave = Build.Fill(Build.Add<SafeBoxPnlSave>(safeBox.btnSave.transform, "pnlSave"));
            safeBoxSend = Build.Fill(Build.Add<SafeBoxPnlSend>(safeBox.btnSend.transform, "pnlSend"));
            Build.Node(safeBox.btnSend.transform, "Off");
            versionUpdate = Build.Fill(Build.Add<DlgVersionUpdate>(r, "dlgVersionUpdate"));
            // slideLoad gets a UISlider added to it.
            versionUpdate.slideLoad.AddComponent<UISlider>();
            help = Build.Fill(Build.Add<DlgHelp>(r, "dlgHelp"));
            charge = Build.Charge(r, "dlgCharge");
            scene.dlgSetting = setting.gameObject;
            scene.dlgUserInfo = userInfo.gameObject;
            scene.dlgUserPassword = userPassword.gameObject;
            scene.dlgSafeBoxPassword = safeBoxPassword.gameObject;
            scene.dlgSafeBox = safeBox.gameObject;
            scene.dlgVersionUpdate = versionUpdate.gameObject;
            scene.dlgHelp = help.gameObject;
            scene.dlgCharge = charge.gameObject;
            Build.Fill(scene);
            scene.audioBgHall = new AudioClip();
            // The shade fades in, and SceneLogin fades it out again when it is full.
            scene.shadeAnim.GetComponent<TweenAlpha>().from = 0;

            // These are switched off while the tree is still unloaded. When Load activates the
            // root, only the login panel side is shown.
            foreach (GameObject hidden in new[] { pnlGameMenu.gameObject, tipMSG.gameObject, tipConnect.gameObject, tipConnectError.gameObject, tipMobileCode.gameObject,
                scene.dlgHelp, scene.dlgCharge, scene.dlgSetting, scene.dlgUserInfo, scene.dlgUserPassword, scene.dlgSafeBox, scene.dlgSafeBoxPassword, scene.dlgVersionUpdate })
                hidden.SetActive(false);
        }

        /// <summary>Loads the scene: Awake and OnEnable now, Start on the first frame.</summary>
        public HallScene Load()
        {
            root.SetActive(true);
            // Two frames, so Start has run before the scene is returned.
            World.Frames(2);
            return this;
        }

        /// <summary>
        /// Gives the tip's text only while tipMSG is shown and null otherwise; Confirm in
        /// HallServiceTests waits on it becoming non-null.
        /// </summary>
        public string Tip { get { return tipMSG.gameObject.activeSelf ? tipMSG.lblTips.text : null; } }
    }
}
