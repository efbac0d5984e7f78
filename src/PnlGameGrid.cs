/*
 * Holds the game-selection buttons. On each enable, it places the four-player and fish buttons
 * along x using slots saved in PlayerPrefs. Other panels call its tween methods by name through
 * InvokeAnim, and it also offers a delayed Hide.
 */
using UnityEngine;
using cyteLix.Net.protcol;

public class PnlGameGrid : MonoBehaviour
{
	public GameObject btnEnterGameNiuNiu2;
	public GameObject btnEnterGameNiuNiu4;
	public GameObject btnEnterGameNiuNiuTongBi;
	public GameObject btnEnterGameFish;
	public Vector3 pos;
	
	// Use this for initialization
	void Start ()
	{

	}

	void OnEnable()
    {
		InitBtnGamePos();
    }
	
	/// <summary>
	/// Lets other panels schedule the private tween methods by name, e.g. InvokeAnim("ReverseAnim",
	/// 0).
	/// </summary>
	public void InvokeAnim(string methodStr,float time)
	{
		Invoke(methodStr,time);
	}
	
	public void Hide(float time)
	{
		Invoke("HideGameObject",time);
	}

	void HideGameObject()
	{
		gameObject.SetActive(false);
	}
	
	public void PlayAnim()
	{
		btnEnterGameNiuNiu2.GetComponent<TweenScale>().PlayForward();
		btnEnterGameNiuNiu4.GetComponent<TweenScale>().PlayForward();
		btnEnterGameNiuNiuTongBi.GetComponent<TweenScale>().PlayForward();
		btnEnterGameFish.GetComponent<TweenScale>().PlayForward();
	}
	
	void ReverseAnim()
	{
		btnEnterGameNiuNiu2.GetComponent<TweenScale>().PlayReverse();
		btnEnterGameNiuNiu4.GetComponent<TweenScale>().PlayReverse();
		btnEnterGameNiuNiuTongBi.GetComponent<TweenScale>().PlayReverse();
		btnEnterGameFish.GetComponent<TweenScale>().PlayReverse();
	}

	void ResetAnim()
	{
		btnEnterGameNiuNiu2.GetComponent<TweenScale>().ResetToBeginning();
		btnEnterGameNiuNiu4.GetComponent<TweenScale>().ResetToBeginning();
		btnEnterGameNiuNiuTongBi.GetComponent<TweenScale>().ResetToBeginning();
		btnEnterGameFish.GetComponent<TweenScale>().ResetToBeginning();
	}

	void InitBtnGamePos()
    {
		// On first run both slots are seeded together, keyed on NiuNiu4 alone.
		if(!PlayerPrefs.HasKey("NiuNiu4"))
		{
			PlayerPrefs.SetInt("NiuNiu4", 0);
			PlayerPrefs.SetInt("FishGame", 1);
		}
		// Each slot moves the button 320 units right of pos: slot 0 sits at pos.x, slot 1 at pos.x
		// + 320.
		btnEnterGameNiuNiu4.transform.localPosition = new Vector3(pos.x + 320 * PlayerPrefs.GetInt("NiuNiu4"), pos.y, pos.z);
		btnEnterGameFish.transform.localPosition = new Vector3(pos.x + 320 * PlayerPrefs.GetInt("FishGame"), pos.y, pos.z);
    }
}
