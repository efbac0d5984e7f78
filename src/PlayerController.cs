/*
 * Spawns the eight seats around the screen edges, orients each one and sets its shooting
 * direction. It keeps them in a static list indexed by chair id and drives the local player's
 * shooting every frame. The toolbar height in world units is computed once and reused for seat
 * offsets, for the Gun's touch limit and as the pivot height when the camera is flipped.
 * ReSetGameView turns the scene camera 180 degrees when the local seat is on the top row.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

    public static Player currentPlayer;
    
    private const int PLAYERCOUNT = 8;
    private const float COLUMNDIS = 2.75f;
    private const float ROWDIS = 0.6f;
    public UIWidget toolsBar;
    public Transform sceneCamera;
    public Vector3 scenePos;
    public FishGameView GameView = FishGameView.Default;
    /// <summary>
    /// -100 marks the height as not yet computed.
    /// </summary>
    private static float muiToolsBarh = -100f;
    public static float uiToolsBarH {
        get {
            if (muiToolsBarh == -100F) {
                // Both toolbar edges go from the UI camera's screen space into main-camera world
                // space, and the difference is doubled. This needs the UI root, its "Camera" child
                // and the toolbar's "top" child to exist on first access.
                Camera cam = UIRoot.list[0].transform.Find("Camera").GetComponent<Camera>();
                Vector3 low = FishGameController.playerController.toolsBar.transform.position;
                Vector3 high = FishGameController.playerController.toolsBar.transform.Find("top").position;
                low = cam.WorldToScreenPoint(low);
                low = Camera.main.ScreenToWorldPoint(low);
                high = cam.WorldToScreenPoint(high);
                high = Camera.main.ScreenToWorldPoint(high);
                muiToolsBarh = (high.y - low.y) *2;
            }
            return muiToolsBarh;
        }
    }
    /// <summary>
    /// Sprite cache filled by Gun.ChangeSkin: slots 0 to 3 hold the normal skins for levels 1 to 4,
    /// and slots 4 to 7 hold the PowerPlay skins.
    /// </summary>
    public UnityEngine.Sprite[] gunSkins = new UnityEngine.Sprite[8];
    public static List<Player> list = new List<Player>();
    private static Vector3[] PlayerPos;
	void Start () {
    }
	
	void Update () {
        // Only the local seat's input is polled here.
        if (currentPlayer != null) {
            currentPlayer.Shoot();
        }
	}

    public void Init() {
        // Clearing first keeps list indices equal to chair ids, since seats are added in order of
        // i.
        list.Clear();
        ReSetPlayerPos();
        for (int i = 0; i < PLAYERCOUNT; i ++) {
            Transform chair = PoolController.spawnPool.Spawn("Player");
            chair.position = PlayerPos[i];
            chair.name = ("Player" + (i+1));
            Player _player = chair.transform.GetComponent<Player>();
            chair.transform.parent = transform;
            // Seats 0 to 2 are the top row, turned 180 degrees and shooting Dowm. Seat 3 sits on
            // the right edge turned 90 degrees and shoots Left. Seats 4 to 6 are the bottom row
            // shooting Up. Seat 7 sits on the left edge turned -90 degrees and shoots Right.
            if (i == 3) {
                chair.transform.Rotate(0,0,90,Space.World);
                _player.Init(ShootDir.Left);
            }else if (i == 7) {
                chair.transform.Rotate(0,0,-90,Space.World);
                _player.Init(ShootDir.Right);
            }else if (i == 0 || i == 1|| i == 2) {
                chair.transform.Rotate(0,0,180,Space.World);
                _player.Init(ShootDir.Dowm);
            }else {
                _player.Init(ShootDir.Up);
            }
            _player.chairID = i;
            list.Add(_player);
        }
    }

    /// <summary>
    /// Ids 0 to 2 flip the view to RollBack and ids 4 to 6 flip it back, while ids 3 and 7 leave it
    /// unchanged. Each turn only happens when the view differs, so repeated calls don't
    /// double-flip. The resulting position is stored for ReSetSceneCamera.
    /// </summary>
    public void ReSetGameView(int id) {
        if (id == 0|| id == 1 || id == 2) {
            if (GameView == FishGameView.Default) {
                GameView = FishGameView.RollBack;
                sceneCamera.RotateAround(new Vector3(0,uiToolsBarH * 0.5F,0),sceneCamera.transform.forward,180);
            }
        }
        if (id == 4|| id == 5 || id == 6) {
            if (GameView == FishGameView.RollBack) {
                GameView = FishGameView.Default;
                sceneCamera.RotateAround(new Vector3(0,uiToolsBarH * 0.5F,0),sceneCamera.transform.forward,180);
            }
        }
        scenePos = sceneCamera.position;
    }

    public static Player GetPlayerByID(int id) {
        if (list.Count == 0) {
            Debug.LogWarning("玩家列表位空");
            return null;
        }
        // An id outside 0 to Count-1 makes the List indexer throw rather than return null.
        if (!list[id]) {
            Debug.LogWarning("没有" + id + "号座位玩家!");
            return null;
        }
        return list[id];
    }

    public static void ReSetSceneCamera() {
        FishGameController.playerController.sceneCamera.position = FishGameController.playerController.scenePos;
    }

    public static void ReSetRobotLocked() {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].isRobot) {
                // Clearing the last pick forces each robot to choose a fresh target on its next
                // AddLockFish.
                list[i].robot_last_lock = null;
            }
        }
    }

    static void ReSetPlayerPos() {
        // Screen corners and edge midpoints, turned into world space in the same order as the
        // chair ids.
        PlayerPos = new Vector3[] {
            Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5F , Screen.height,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(Screen.width , Screen.height,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height * 0.5F)),
            Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5F,0,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)),
            Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height * 0.5F))
            
        };
        // Each seat is pulled inward from its edge: corner seats by COLUMNDIS horizontally, edge
        // seats by ROWDIS, and bottom seats also raised by the toolbar height. For example, seat 4
        // moves x by -2.75 and y by 0.6 + uiToolsBarH. Every z is set to 0.
        PlayerPos[0].x += PlayerController.COLUMNDIS;
        PlayerPos[0].y -= PlayerController.ROWDIS;
        PlayerPos[0].z = 0;
        PlayerPos[1].y -= PlayerController.ROWDIS;
        PlayerPos[1].z = 0;
        PlayerPos[2].x -= PlayerController.COLUMNDIS;
        PlayerPos[2].y -= PlayerController.ROWDIS;
        PlayerPos[2].z = 0;
        PlayerPos[3].x -= PlayerController.ROWDIS;
        PlayerPos[3].z = 0;
        PlayerPos[4].x -= PlayerController.COLUMNDIS;
        PlayerPos[4].y += PlayerController.ROWDIS + PlayerController.uiToolsBarH;
        PlayerPos[4].z = 0;
        PlayerPos[5].y += PlayerController.ROWDIS + PlayerController.uiToolsBarH;
        PlayerPos[5].z = 0;
        PlayerPos[6].x += PlayerController.COLUMNDIS;
        PlayerPos[6].y += PlayerController.ROWDIS + PlayerController.uiToolsBarH;
        PlayerPos[6].z = 0;
        PlayerPos[7].x += PlayerController.ROWDIS;
        PlayerPos[7].z = 0;
    }
}
