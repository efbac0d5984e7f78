/*
 * Connecting tip with a 15-second timeout: if still shown when it expires, it drops the GameBase
 * and GameHall connections, hides itself and shows the error tip. Hiding it earlier cancels the
 * timeout.
 */
using UnityEngine;

public class TipConnect : MonoBehaviour 
{
    public GameObject tipConnectError;

    void OnEnable()
    {
        Invoke("ConnectFail", 15);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void InitPanel(string str)
    {

    }

    void ConnectFail()
    {
        if (GameBase.Instance)
        {
            GameBase.Instance.BreakConnect();
        }
        if (GameHall.Instance)
        {
            GameHall.Instance.BreakConnect();
        }
        this.gameObject.SetActive(false);
        tipConnectError.SetActive(true);
    }
}
