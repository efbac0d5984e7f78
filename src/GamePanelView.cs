using UnityEngine;

/// <summary>
/// 捕鱼游戏界面
/// </summary>
public class GamePanelView : MonoBehaviour
{
    public void Init() { }
    public void CloseLoad() { }
    public void InitUserInfo(Player player) { }
    public void UpdateScore(int chairID, long value) { }
    public void UpdateCoin(long value) { }
    public void UpdateExpend(int chairID, int mul) { }
    public void DisplayCoin(int score, Vector3 from, Vector3 to) { }
    public void ShowFishScore(Vector3 pos, long score) { }
    public void ShowJetton(int chairID, int score) { }
    public void ShowBingo(int chairID, long score) { }
    public void ShowDoubleSign(int chairID) { }
    public void ShowPowerSign(int chairID) { }
    public void HidePowerSign(int chairID) { }
    public void UplockFlag(int chairID, Vector3 pos, FishKind kind) { }
    public void HidelockFlag(int chairID) { }
    public void CancelAllLock() { }
    public void ShowLockShoot() { }
    public void CloseLockShoot() { }
    public void HidelPlayerFlag() { }
    public void Quit() { }
    public void SimplyQiut() { }
}
