/*
 * Drives the in-game menu. Open toggles the menu list's scale tween, Init finds the list and wires
 * its Task, Set and Help buttons to their panels, and two counters decide when the hint markers
 * show. Init must run first because every other method uses the transforms it caches. Each task
 * hint also counts once toward the menu-level hint, so the menu marker stays on while any hint of
 * either kind is pending.
 */
using UnityEngine;

public class MenuView : MonoBehaviour
{


    /// <summary>
    /// Tracks which direction the scale tween last played, so each click reverses it.
    /// </summary>
    bool isOpen = false;
    Transform menu;
    TweenScale menuTS;

    #region 菜单提示
    int hint;       // 提示计数
    GameObject hintSign;    // 提示标志

    int taskHint;
    GameObject taskHintSign;
    #endregion

    /// <summary>
    /// 菜单弹出和收回
    /// </summary>
    public void Open()
    {
        AudioManager.Instance.OnBtnClick();
        if (!isOpen)
        {
            menuTS.PlayForward();
            isOpen = true;
        }
        else
        {
            menuTS.PlayReverse();
            isOpen = false;
        }
    }
    /// <summary>
    /// 初始化菜单按钮
    /// </summary>
    public void Init()
    {
        menu = UIManager.MainPanel.Find("GamePanel/Menu/MenuList");
        menuTS = menu.GetComponent<TweenScale>();

        // The general marker hangs on the menu's parent, so it stays visible while the list is
        // collapsed.
        hintSign = menu.parent.Find("point").gameObject;
        taskHintSign = menu.Find("Task/point").gameObject;

        UIButton TaskButton = menu.Find("Task").GetComponent<UIButton>();
        UIButton SetButton = menu.Find("Set").GetComponent<UIButton>();
        UIButton HelpButton = menu.Find("Help").GetComponent<UIButton>();

        EventDelegate.Add(TaskButton.onClick, UIManager.taskPanel.Open);
        EventDelegate.Add(SetButton.onClick, UIManager.setPanel.Open);
        EventDelegate.Add(HelpButton.onClick, UIManager.instance.OpenHelpPanel);
    }
    /// <summary>
    /// 更新提示
    /// </summary>
    public void AddHint()
    {
        hint++;
        if (!hintSign.activeSelf)
        {
            hintSign.SetActive(true);
        }
    }
    public void RevokeHint()
    {
        // The counter never drops below zero, and extra revokes are ignored.
        if (hint == 0) return;

        hint--;
        if (hint == 0)
        {
            hintSign.SetActive(false);
        }
    }

    public void AddTaskHint()
    {
        taskHint++;
        if (!taskHintSign.activeSelf)
        {
            taskHintSign.SetActive(true);
        }
      ;
        // Each task hint also raises the menu-level count, which RevokeTaskHint lowers again.
        AddHint();
    }
    public void RevokeTaskHint()
    {
        // Returning here also skips RevokeHint, which keeps the two counters in step.
        if (taskHint == 0) return;
        taskHint--;
        if (taskHint == 0)
        {
            taskHintSign.SetActive(false);
        }
        RevokeHint();
    }



}
