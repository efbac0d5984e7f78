/*
 * Shows a five-card hand and checks whether three of its cards add up to a multiple of ten. A
 * caller fills cardName and calls InitShow to draw the cards. ShowCardStart then searches the
 * pairs and records the split in isHasNiu, wuNiu and hasNiu. ShowCardFinish reads that split, so
 * it must run after ShowCardStart, and it rearranges the faces, picks the result and locks the
 * cards. Enabling resets the flags and records the card positions, and disabling restores the
 * colors, tweens and result visuals.
 */
using UnityEngine;
using DG.Tweening;

public class Card : MonoBehaviour
{
	public UISprite[] card;
	public GameObject sptResult;
	public GameObject effectNiu10;
	public Color colorNormal,colorGray;
	[HideInInspector]
	public bool isHasNiu;
	[HideInInspector]
	public bool isShowDown = false;
	[HideInInspector]
	public int[] cardName =new int[5]{0,0,0,0,0};
	[HideInInspector]
	public int[] wuNiu = new int[2]{0,0};
	/// <summary>
	/// Indices of the three cards whose values sum to a multiple of ten, in ascending order.
	/// </summary>
	[HideInInspector]
	public int[] hasNiu = new int[3]{0,0,0};
	private Vector3[] pos = new Vector3[5];
	private AudioClip audioResult;

	void OnEnable(){
		isShowDown = false;
		isHasNiu = false;
		for (int i = 0; i < 5; i++) {
			// Recorded here so the no-split branch of ShowCardFinish can put back cards that
			// clicks have moved.
			pos [i] = card [i].transform.localPosition;
		}
		for (int i = 0; i < 5; i++) {
			if (card [i].gameObject.GetComponent<BoxCollider> ()) {
				card [i].gameObject.GetComponent<BoxCollider> ().enabled = true;
			}
		}
		sptResult.GetComponent<TweenScale>().PlayForward();
		sptResult.GetComponent<TweenAlpha>().PlayForward();
	}

	void OnDisable(){
		ResetAnim ();
		for (int i = 0; i < 5; i++) {
			card [i].color = colorNormal;
		}
		sptResult.SetActive (false);
		effectNiu10.SetActive (false);
		sptResult.GetComponent<TweenScale>().ResetToBeginning();
		sptResult.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	public void InitShow(){
		for (int i = 0; i < card.Length; i++) {
			card [i].spriteName = cardName[i].ToString ();
			if (card [i].gameObject.GetComponent<CardClickEffect> ()) {
				card [i].gameObject.GetComponent<CardClickEffect> ().InitCard (cardName[i].ToString());
			}
		}
	}

	public void ResetToBack(){
		for (int i = 0; i < 5; i++) {
			cardName [i] = 0;
		}
		InitShow ();
	}

	public void ShowCardStart(){
		if (!isShowDown) {
			int[] val = new int[5]; 
			for (int i = 0; i < 5; i++) {
				val [i] = GetCardCount (cardName [i]);
			}
			// Tries each pair i<j, and each match overwrites wuNiu and hasNiu, so the last match
			// wins. Example: values 5,5,10,2,3 match at (0,2), (1,2) and (3,4); (3,4) is kept, and
			// cards 0,1,2 sum to 20.
			for (int i = 0; i < 5; i++) {
				bool isDo = true;
				int tempJ=i;
				while (isDo) {
					tempJ++;
					if (tempJ < 5) {
						int sum = 0;
						for (int t = 0; t < 5; t++) {
							if (t != i && t != tempJ) {
								sum = sum + val [t];
							}
						}
						if (sum % 10 == 0) {
							isHasNiu = true;
							wuNiu [0] = i;
							wuNiu [1] = tempJ;
							SetHasNiuCard (i, tempJ);
						}
					} else {
						isDo = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// With a split, slots 0-2 show the hasNiu cards and slots 3-4 the wuNiu pair; only the sprites
	/// move, and cardName keeps its order.
	/// </summary>
	public void ShowCardFinish(bool isPlaySound,int sex){
		if (isHasNiu) {
			for (int i = 0; i < 5; i++) {
				if (i < 3) {
					card [i].spriteName = cardName [hasNiu[i]].ToString ();
					if (card [i].gameObject.GetComponent<CardClickEffect> ()) {
						card [i].gameObject.GetComponent<CardClickEffect> ().InitCard (cardName[hasNiu[i]].ToString());
					}
				} else {
					card [i].spriteName = cardName [wuNiu[i - 3]].ToString ();
					if (card [i].gameObject.GetComponent<CardClickEffect> ()) {
						card [i].gameObject.GetComponent<CardClickEffect> ().InitCard (cardName[wuNiu[i - 3]].ToString());
					}
				}
			}

			PlayAnim ();
			// Pair sum mod 10, e.g. 7+8=15 gives 5 and the sprite Niu_5; a sum of 10 or 20 gives
			// 0, which is shown as Niu_10 with the extra effect.
			int rank = (GetCardCount (cardName [wuNiu [0]]) + GetCardCount (cardName [wuNiu [1]])) % 10;
			if(isPlaySound&&UserInfo.isSoundOpen){
				PlayAudio (rank,sex);
			}
			sptResult.SetActive (true);
			if (rank == 0) {
				sptResult.GetComponent<UISprite> ().spriteName = "Niu_10";
				effectNiu10.SetActive (true);
			} else {
				sptResult.GetComponent<UISprite> ().spriteName = "Niu_" + rank;
			}
		} else {
			if(isPlaySound&&UserInfo.isSoundOpen){
				string filePath = null;
				if (sex == 0) {
					filePath = "NiuNiuResult/F_Niu_0";
				} else {
					filePath = "NiuNiuResult/M_Niu_0";
				}
				AudioClip audioAward = (AudioClip)Resources.Load (filePath, typeof(AudioClip));
				GetComponent<AudioSource> ().PlayOneShot (audioAward);

			}
			sptResult.SetActive (true);
			sptResult.GetComponent<UISprite> ().spriteName = "Niu_0";
			// Grays every card and returns it to the position recorded in OnEnable.
			for (int i = 0; i < 5; i++) {
				card [i].color = colorGray;
				card [i].transform.localPosition = pos [i];
			}
		}
		// With the colliders off, the hand can't be clicked again until OnEnable turns them back
		// on.
		for (int i = 0; i < 5; i++) {
			if (card [i].gameObject.GetComponent<BoxCollider> ()) {
				card [i].gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
		}
		isShowDown = true;
	}

	/// <summary>
	/// Maps a card id to its point value: 0-9 give id+1, 17-25 give id-15 (20 gives 5), 33-41 give
	/// id-31 and 49-57 give id-47. The ids 10-12, 26-28, 42-44, 58-60, 78 and 79 give 10, and 13,
	/// 29, 45 and 61 give 1. Any other id, such as 14, gives 0.
	/// </summary>
	public int GetCardCount(int cardName){
		if (cardName <= 9) {
			return cardName + 1;
		} else if (cardName >= 10 && cardName <= 12) {
			return 10;
		} else if (cardName == 13 || cardName == 29 || cardName == 45 || cardName == 61) {
			return 1;
		} else if (cardName >= 17 && cardName <= 25) {
			return cardName - 15;
		} else if (cardName >= 26 && cardName <= 28) {
			return 10;
		} else if (cardName >= 33 && cardName <= 41) {
			return cardName - 31;
		} else if (cardName >= 42 && cardName <= 44) {
			return 10;
		} else if (cardName >= 49 && cardName <= 57) {
			return cardName - 47;
		} else if (cardName >= 58 && cardName <= 60) {
			return 10;
		} else if (cardName == 78 || cardName == 79) {
			return 10;
		}

		return 0;
	}

	/// <summary>
	/// Collects the indices other than i and j in ascending order, e.g. i=1, j=3 gives 0,2,4.
	/// </summary>
	private void SetHasNiuCard(int i,int j){
		int index = 0;

		for (int t = 0; t < 5; t++) {
			if (t != i && t != j) {
				hasNiu [index] = t;
				index++;
			}
		}
	}
		
	/// <summary>
	/// Sex 0 picks the F_ clip and any other value the M_ clip; rank 0 plays the _10 clip.
	/// </summary>
	private void PlayAudio(int result,int sex){
		if (sex == 0) {
			string filePath = string.Empty;
			if (result != 0) {
				filePath = "NiuNiuResult/F_Niu_" + result;
			} else {
				filePath = "NiuNiuResult/F_Niu_10";
			}
			AudioClip audioAward = (AudioClip)Resources.Load (filePath, typeof(AudioClip));
			GetComponent<AudioSource> ().PlayOneShot (audioAward);
		} else {
			string filePath = string.Empty;
			if (result != 0) {
				filePath = "NiuNiuResult/M_Niu_" + result;
			} else {
				filePath = "NiuNiuResult/M_Niu_10";
			}
			AudioClip audioAward = (AudioClip)Resources.Load (filePath, typeof(AudioClip));
			GetComponent<AudioSource> ().PlayOneShot (audioAward);
		}
	}

	private void PlayAnim(){
		for (int i = 0; i < 5; i++) {
			if (card [i].gameObject.GetComponent<TweenPosition> () != null) {
				card [i].gameObject.GetComponent<TweenPosition> ().PlayForward ();
			}
			if (card [i].gameObject.GetComponent<TweenScale> () != null) {
				card [i].gameObject.GetComponent<TweenScale> ().PlayForward ();
			}
		}
	}

	private void ResetAnim(){
		for (int i = 0; i < 5; i++) {
			if (card [i].gameObject.GetComponent<TweenPosition> () != null) {
				card [i].gameObject.GetComponent<TweenPosition> ().ResetToBeginning ();
			}
			if (card [i].gameObject.GetComponent<TweenScale> () != null) {
				card [i].gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
			}
		}
	}

}
