/*
 * Holds NGUI helpers and a task-row model. TaskInfo wraps one task row under a Transform, finds
 * its child labels lazily, and switches its receive, done and not-done markers by TaskState.
 * Reaching Done also asks the shared MenuView to show a task hint. UIManager caches scene
 * transforms and the UI camera in static fields and converts world positions to NGUI positions. It
 * also plays the grow-and-shrink tween for panels while counting open panels in disPlay. Its
 * static view references are filled in Awake from components on the same GameObject, so they are
 * null until that Awake runs.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TaskInfo {
	public Transform trans;
	public bool receive;
	public int id;
	
	/// <summary>
	/// done never exceeds count once UpdateValue runs; the progress label shows them as done/count.
	/// </summary>
	private int done;
	private	int count;
	private int prize;
	private UILabel _progress;
	private UILabel _prizelbl;
	private UILabel _countlbl;
	private GameObject reciveFlags;

	/// <summary>
	/// Starts as UnDone; InitState or SetState set the real value together with the matching
	/// markers.
	/// </summary>
	public TaskState state = TaskState.UnDone;

	public TaskInfo(Transform root, int id, int done, int count, int prize)
	{
		this.trans = root;
		this.id = id;
		this.done = done;
		this.count = count;
		this.prize = prize;
	}
	//任务进度
	private UILabel progress
	{
		get
		{
			// Found once under trans by child name and cached in the backing field.
			_progress = _progress == null ? trans.Find("progress").GetComponent<UILabel>() : _progress;
			return _progress;
		}
	}

	//获取任务可获的金币
	private UILabel prizelbl
	{
		get
		{
			_prizelbl = _prizelbl == null ? trans.Find("prize").GetComponent<UILabel>() : _prizelbl;
			return _prizelbl;
		}
	}

	//任务需求完成数量
	private UILabel countlbl
	{
		get
		{
			_countlbl = _countlbl == null ? trans.Find("count").GetComponent<UILabel>() : _countlbl;
			return _countlbl;
		}
	}

	public void Apply()
	{
		countlbl.text = count.ToString();
		progress.text = done + "/" + count;
		prizelbl.text = prize.ToString();
	}

	//根据状态设置按钮情况
	public void InitState()
	{
		//如果已经领取为领取状态
		if (this.receive)
		{
			// A received task stays Receive whatever its progress. Otherwise done >= count gives
			// Done and anything lower gives UnDone, so the last branch always applies when
			// reached.
			SetState(TaskState.Receive);
			return;
		}
		//完成设为完成状态
		if (done >= count)
		{
			SetState(TaskState.Done);
			return;
		}
		//小于领取数量改为未完成
		if (this.done < this.count)
		{
			SetState(TaskState.UnDone);
			return;
		}
	}

	//初始化状态按钮
	public void SetState(TaskState state)
	{
		this.state = state;
		switch (state)
		{
			case TaskState.Receive:
				trans.Find("receive").gameObject.SetActive(true);
				trans.Find("done").gameObject.SetActive(false);
				break;
			case TaskState.Done:
				// When FishGameController.tasteRoom is set, a finished task is recorded as Receive
				// at once, without touching the markers or the menu hint.
				if (FishGameController.tasteRoom)
				{
					this.state = TaskState.Receive;
					return;
				}
				trans.Find("done").gameObject.SetActive(true);
				trans.Find("done/un").gameObject.SetActive(false);
				trans.Find("receive").gameObject.SetActive(false);
				
				// Each entry into Done adds one hint on the shared MenuView.
				UIManager.menuView.AddTaskHint();
				break;
			case TaskState.UnDone:
				trans.Find("done").gameObject.SetActive(true);
				trans.Find("done/un").gameObject.SetActive(true);
				trans.Find("receive").gameObject.SetActive(false);
				break;
		}

	}

	public void UpdateValue()
	{
		//未完成递增
		if (state != TaskState.UnDone) return;

		// Only UnDone tasks count up, and done is clamped to count. Example: done 4 and count 5
		// become 5, the label reads 5/5, and the task switches to Done, after which further calls
		// do nothing.
		done ++;
		done = done >= count ? count : done;
		progress.text = done + "/" + count;

		if (done == count)
		{
			SetState(TaskState.Done);
		}
	}
}

public class UIManager : MonoBehaviour {

    #region Variable

    private static Transform mainPanel;
    private static Transform widgets;
    private static Transform subPanel;
    private static Camera uiCamera;
    public static UIManager instance;

    private int _disPlay;//记录不包括在记牌器的面板的显示数

    public static GamePanelView gamePanel;
    public static TaskPanelView taskPanel;
    public static MessageBox messageBox;
    public static MenuView menuView;
    public static SetPanelView setPanel;

    private bool helpInit = false;

    #endregion Variable

    #region Property

    public static Transform UIroot
    {
        get
        {
            // Uses the first registered NGUI root; returns null when none exist.
            if (UIRoot.list.Count == 0)
            {
                Debug.Log("没有找到UIRoot列表位空");
                return null;
            }
            return UIRoot.list[0].transform;
        }
    }

    public static Transform MainPanel
    {
        get
        {
            // Cached in a static, so the lookup runs again only when the stored Transform compares
            // equal to null, which includes after Unity destroys it.
            mainPanel = mainPanel == null ? UIroot.Find("MainPanel") : mainPanel;
            return mainPanel;
        }
    }

    public static Transform Widgets
    {
        get
        {
            widgets = widgets == null ? UIroot.Find("Widgets") : widgets;
            return widgets;
        }
    }

    public static Transform SubPanel
    {
        get
        {
            subPanel = subPanel == null ? UIroot.Find("SubPanel") : subPanel;
            return subPanel;
        }
    }

    public static Camera UICamera
    {
        get
        {
            uiCamera = uiCamera == null ? UIroot.Find("Camera").GetComponent<Camera>() : uiCamera;
            return uiCamera;
        }
    }

    [HideInInspector]
    public int disPlay
    {
        get { return _disPlay; }
        set
        {
            _disPlay = value;
            // Clamps at zero: one decrement too many from 0 leaves 0 rather than -1.
            _disPlay = _disPlay <= 0 ? 0 : _disPlay;
        }
    }

    #endregion Property

    #region Method

    public static Vector3 WorldToNGUIPos(Vector3 point)
    {
        // Projects through the main camera to screen space, drops the depth, then maps back
        // through the UI camera into NGUI world space.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(point);
        screenPos.z = 0;
        return UICamera.ScreenToWorldPoint(screenPos);
    }

    //添加工具条高度时世界坐标转NGUI坐标
    public static Vector3 WorldToNGUIPos2(Vector3 point)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(point);
        screenPos.z = 0;
        // Shifts the screen point up by uiToolsBarH before mapping back.
        screenPos.y += PlayerController.uiToolsBarH;
        return UICamera.ScreenToWorldPoint(screenPos);
    }

    //3d 坐标转化2d NGUI UI坐标的预算
    public static Vector3 TurnNGUIPos(Vector3 world)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(world);
        // Mirrors both axes: on a 1920x1080 screen, a point at (100, 50) maps to (1820, 1030).
        screenPos.x = Screen.width - screenPos.x;
        screenPos.y = Screen.height - screenPos.y;
        screenPos.z = 0;
        return UICamera.ScreenToWorldPoint(screenPos);
    }

    //播放面板显示动画
    public static void DisPlayPanel(Transform panel)
    {
        // The tween starts 90 pixels in from the screen's right and top edges.
        Vector3 start =
            UICamera.ScreenToWorldPoint(new Vector3(Screen.width - 90, Screen.height - 90));

        start.z = 0;
        DisPlayPanel(panel, start, null);
    }

    //播放面板显示动画
    public static void DisPlayPanel(Transform panel, Action complete)
    {
        Vector3 start =
            UICamera.ScreenToWorldPoint(new Vector3(Screen.width - 90, Screen.height - 90));

        start.z = 0;
        DisPlayPanel(panel, start, complete);
    }

    //播放面板显示动画
    public static void DisPlayPanel(Transform panel, Vector3 start, Action complete)
    {
        // Counts the panel as shown at once. It then tweens over 0.3 s from 0.2 scale at start to
        // full scale at the NGUI position of the world origin, and complete runs when the scale
        // tween ends.
        instance.disPlay++;
        panel.localScale = Vector2.one * 0.2f;
        panel.position = start;
        panel.DOMove(WorldToNGUIPos(Vector3.zero), 0.3f).SetEase(Ease.Linear);
        panel.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (complete != null)
                complete();
        });
    }

    //面板关闭动画及播放
    public static void HidlePanel(Transform panel)
    {
        // Reverses DisPlayPanel: it decrements the count, shrinks the panel toward the same corner
        // point, and deactivates it when the scale tween finishes.
        instance.disPlay--;
        Vector3 end = UICamera.ScreenToWorldPoint(new Vector3(Screen.width - 90, Screen.height - 90));
        panel.DOMove(end, 0.3f).SetEase(Ease.Linear);

        panel.DOScale(Vector3.one * 0.2f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            panel.gameObject.SetActive(false);
        });
    }



    public static void HidlePanel(GameObject panel)
    {
        HidlePanel(panel.transform);
    }


    #endregion Method

    #region UnityMethod

    private void Awake()
    {
        // Each static is filled only when empty, from components on this GameObject, so a second
        // UIManager does not replace the first one's views.
        instance = instance == null ? GetComponent<UIManager>() : instance;
        gamePanel = gamePanel == null ? GetComponent<GamePanelView>() : gamePanel;
        taskPanel = taskPanel == null ? GetComponent<TaskPanelView>() : taskPanel;
        messageBox = messageBox == null ? GetComponent<MessageBox>() : messageBox;
        menuView = menuView == null ? GetComponent<MenuView>() : menuView;
        setPanel = setPanel == null ? GetComponent<SetPanelView>() : setPanel;
    }

    public void OpenHelpPanel()
    {
        GameObject helpPanel = SubPanel.Find("HelpPanel").gameObject;
        // The background click handler is attached only once; later calls just show the panel.
        if (!helpInit)
        {
            helpInit = true;
            GameObject Bg = helpPanel.transform.Find("Bg").gameObject;
            UIEventListener.Get(Bg).onClick = CloseHelpPanel;
        }
        
        helpPanel.SetActive(true);
        disPlay++;
    }

    private void CloseHelpPanel(GameObject btn)
    {
        // Hides the clicked background's parent, which is the help panel found above, and balances
        // the disPlay increment made on opening.
        btn.transform.parent.gameObject.SetActive(false);
        disPlay--;
    }

    #endregion UnityMethod
}
