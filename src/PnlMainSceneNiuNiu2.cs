/*
 * Binds the NiuNiu2 main scene's settings and return buttons. Return either asks for confirmation
 * through the scene's quit tip or goes straight back to the login scene, depending on whether a
 * round is in progress.
 */
using UnityEngine;

public class PnlMainSceneNiuNiu2 : MonoBehaviour
{
    public UIButton btnSetting;
    public UIButton btnReturn;

    public AudioClip btn_1;

    void Start()
    {
        InitUIEvent();
    }

    #region 初始化绑定
    void InitUIEvent()
    {
        EventDelegate.Add(btnSetting.onClick, OnBtnSettingClick);
        EventDelegate.Add(btnReturn.onClick, OnBtnReturnClick);
    }
    #endregion

    #region 点击事件
    //返回
    public void OnBtnReturnClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);
        // During a round, the quit tip is shown with its notice text instead of disconnecting, and
        // TipQuit's buttons decide what happens next.
        if (UserInfo.isInGameState)
        {
            SceneNiuNiu2.Instance.tipQuit.SetActive(true);
            SceneNiuNiu2.Instance.tipQuit.GetComponent<TipQuit>().InitShow("退出后，本局游戏将自动进入托管状态！");
        }
        else
        {
            GameBase.Instance.BreakConnect();
            Application.LoadLevel("SceneLogin");
        }
    }
    //设置菜单
    public void OnBtnSettingClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);
        SceneNiuNiu2.Instance.dlgSetting.SetActive(true);
    }
    #endregion
    #region 界面动画
    public void PlayAnim()
    {
    }
    public void ResetAnim()
    {
    }
    #endregion
}
