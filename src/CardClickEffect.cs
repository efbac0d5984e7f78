/*
 * Lets a card be clicked up or down and keeps its button showing the face that Card assigns. Each
 * click toggles a 30-unit vertical offset and plays the click clip, and enabling clears the raised
 * flag.
 */
using UnityEngine;

public class CardClickEffect : MonoBehaviour {
	public AudioClip click;
	private bool isUp = false;

	// Use this for initialization
	void Start () {
		EventDelegate.Add (GetComponent<UIButton> ().onClick, OnBtnClick);
	}

	void OnEnable(){
		isUp = false;
		GetComponent<UIButton> ().enabled = true;
	}

	public void OnBtnClick(){
		if (!isUp) {
			transform.localPosition =new Vector3(transform.localPosition.x,transform.localPosition.y + 30,transform.localPosition.z);
			isUp = true;
		} else {
			transform.localPosition =new Vector3(transform.localPosition.x,transform.localPosition.y - 30,transform.localPosition.z);
			isUp = false;
		}
		GetComponent<AudioSource> ().PlayOneShot (click);
	}
	/// <summary>
	/// Gives every button state the same sprite, so the face stays the same on hover, press or
	/// disable.
	/// </summary>
	public void InitCard(string spriteName){
		if (GetComponent<UIButton> ()) {
			GetComponent<UIButton> ().normalSprite = spriteName;
			GetComponent<UIButton> ().pressedSprite = spriteName;
			GetComponent<UIButton> ().hoverSprite = spriteName;
			GetComponent<UIButton> ().disabledSprite = spriteName;
		}
	}
}
