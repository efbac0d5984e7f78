/*
 * Builds the task list panel from a task-progress message. Init binds one TaskInfo to each child
 * of Tasks named by its 1-based position, wires the done buttons and opens the panel. Open sorts
 * the entries by state, lays out the rows and resets the scroll view. Claiming takes two steps:
 * clicking done sends a request through FishGameController, and Receive(int) later marks the task
 * received and removes one menu task hint.
 */
using UnityEngine;
using cyteLix.Net.protcol;

public class TaskPanelView : MonoBehaviour
{
    Transform Panel;
    /// <summary>
    /// The array holds up to 21 entries. Sorting reorders them, so after the first Open the array
    /// index and the task id differ.
    /// </summary>
    TaskInfo[] taskInfos = new TaskInfo[21];

    UIScrollView scrollView;
    public void Init(MSG_GR_R_TaskFishProgress msg)
    {
        Panel = UIManager.SubPanel.Find("TaskPanel");

        scrollView = Panel.Find("Tasks").GetComponent<UIScrollView>();

        for (int i = 0; i < msg.list.Length; i++)
        {
            Transform task = Panel.Find("Tasks/" + (i + 1));
            taskInfos[i] = new TaskInfo(task, i, msg.list[i].killFishCount, msg.list[i].taskFishCount, msg.list[i].taskPrize);
            taskInfos[i].Apply();
            taskInfos[i].receive = msg.list[i].getPrize;
            taskInfos[i].InitState();

            // All done buttons share one handler, which recovers the task from its parent's name.
            UIEventListener.Get(task.Find("done").gameObject).onClick = Receive;
            
        }
        UIButton close = Panel.Find("close").GetComponent<UIButton>();
        EventDelegate.Add(close.onClick, Close);

        Open();


    }
    public void Open()
    {

        UIManager.DisPlayPanel(Panel, OnOpenComplete);
        AudioManager.Instance.OnBtnClick();
        Panel.gameObject.SetActive(true);
        ReSetTaskPos();
        // Tween结束后更新 非常坑爹..
        Invoke("Refresh", 0.3f);
    }
    void OnOpenComplete()
    {
        Panel.Find("black").gameObject.SetActive(true);
    }

    public void Close()
    {
        Panel.Find("black").gameObject.SetActive(false);
        UIManager.HidlePanel(Panel);
    }
    public void UpdateTask(int id)
    {
        // Out-of-range or unfilled ids are ignored.
        if (id < 0 || id >= taskInfos.Length || taskInfos[id] == null) return;

        TaskInfo task = GetTaskInfo(id);
        task.UpdateValue();
    }
    public void Receive(GameObject btn)
    {
        // For example, parent name "3" gives id 2.
        int id = int.Parse(btn.transform.parent.name) - 1;
        TaskInfo task = GetTaskInfo(id);


        // Clicks on unfinished tasks send nothing.
        if (task.state == TaskState.UnDone)
        {
            return;
        }
        FishGameController.Instance.GetSingleTask(id);


    }
    public void Receive(int id)
    {
        GetTaskInfo(id).SetState(TaskState.Receive);
        UIManager.menuView.RevokeTaskHint();
    }
    /// <summary>
    /// It searches by id rather than indexing, because ReSetTaskPos reorders the array.
    /// </summary>
    public TaskInfo GetTaskInfo(int id)
    {
        for (int i = 0; i < taskInfos.Length; i++)
        {
            if (taskInfos[i].id == id) return taskInfos[i];
        }
        return null;
    }

    /// <summary>
    /// 排序函数
    /// </summary>
    void ReSetTaskPos()
    {

        // This bubble sort puts higher TaskState values first, repeating passes until one makes no
        // swap.
        bool isNotChange = true;
        do
        {
            isNotChange = false;
            for (int i = 0; i < taskInfos.Length - 1; i++)
            {
                if (taskInfos[i].state < taskInfos[i + 1].state)
                {
                    TaskInfo temp = taskInfos[i];
                    taskInfos[i] = taskInfos[i + 1];
                    taskInfos[i + 1] = temp;
                    isNotChange = true;
                }
            }

        }
        while (isNotChange);

        for (int i = 0; i < taskInfos.Length; i++)
        {

            // Rows step down 126 units from y 86: 86, -40 and -166 for the first three.
            taskInfos[i].trans.localPosition = new Vector3(0, 86 - i * 126, 0);
        }

        Refresh();
    }

    void Refresh()
    {
        scrollView.ResetPosition();
    }





}
