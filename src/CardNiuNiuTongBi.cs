/*
 * Scores and shows a five-card hand. Callers fill cardName with card codes. FigureCard turns them
 * into point values, counts jokers, and looks for three cards whose sum is a multiple of ten,
 * setting result, cardHasNiu and isHasNiu. ShowCard puts the three grouped codes it is given in
 * the first slots and the other two after them, then shows the "Niu_" sprite, grays a zero hand
 * and can play a voice clip. Disabling turns every card back to code 0.
 */
using UnityEngine;

public class CardNiuNiuTongBi : MonoBehaviour {
	
	public GameObject[] card;
	public GameObject sptResult;
	public GameObject effect;
	public Color colorNormal;
	public Color colorGray;
	
	/// <summary>
	/// Score from FigureCard: 0 when no group of ten exists, 1 to 9 as the units digit of the
	/// leftover pair, and 10 when that pair also makes a multiple of ten.
	/// </summary>
	[HideInInspector]
	public int result;
	[HideInInspector]
	public int[] cardName = new int[5];
	/// <summary>
	/// Codes of the three cards chosen as the group of ten. When jokers are present, a joker code
	/// may fill one slot.
	/// </summary>
	[HideInInspector]
	public int[] cardHasNiu = new int[3];
	[HideInInspector]
	public bool isHasNiu;
	
	void Start () {
	
	}
	
	void OnDisable(){
		ResetAnim ();
		sptResult.SetActive (false);
		effect.SetActive (false);
		ResetToBack ();
	}
	
	public void InitCardShow(){
		for (int i=0; i<card.Length; i++) {
			card [i].GetComponent<UISprite> ().spriteName = cardName [i].ToString ();
			if (card[i].GetComponent<CardClickEffect>()) {
				card[i].GetComponent<CardClickEffect>().InitCard(cardName [i].ToString ());
			}
		}
	}
	
	/// <summary>
	/// Writes code 0 to all five slots before InitCardShow, so each card shows sprite "0". This
	/// expects card to have at least five entries.
	/// </summary>
	public void ResetToBack(){
		for (int i=0; i<5; i++) {
			cardName[i] = 0;
			card[i].GetComponent<UISprite>().color = colorNormal;
		}
		InitCardShow ();
	}
	
	/// <summary>
	/// Call this after cardName is filled. isHasNiu and result are cleared first, so a hand without
	/// a group reports 0.
	/// </summary>
	public void FigureCard(){
		int[] tempCard = new int[5];
		int jokerCount=0;
		int firstJoker=0;
		int secondJoker=0;
		isHasNiu = false;
		result = 0;
		
		for (int i = 0; i < tempCard.Length; i++) {
			tempCard[i] = GetCardCount(cardName[i]);
			// A value of 100 marks a joker. Only the first two joker positions are kept.
			if (tempCard[i] == 100) {
				jokerCount ++;
				if (jokerCount == 1) {
					firstJoker = i;
				}else if (jokerCount == 2) {
					secondJoker = i;
				}
			}
		}
		
		switch (jokerCount) {
		case 0:
			// With no joker, each pair (one, two) is tried, and the first pair whose other three
			// cards sum to a multiple of ten wins. For example, with values 3,7,10,4,6 the pair
			// 3,7 leaves 20, so (3+7)%10 = 0, which is reported as 10.
			for (int one = 0; one < 5; one++) {
				if (!isHasNiu) {
					bool cp=true;
					int two = one;
					while (cp) {
						two++;
						if (two < 5) {
							int count = 0;
							for (int i = 0; i < 5; i++) {
								if (i != one && i != two) {
									count+=tempCard[i];
								}
							}
							if (count%10==0) {
								result = (tempCard[one]+tempCard[two])%10;
								if (result==0) {
									result = 10;
								}
								int addNum = 0;
								for (int i = 0; i < 5; i++) {
									if (i != one && i != two) {
										cardHasNiu[addNum] = cardName[i];
										addNum++;
									}
								}
								isHasNiu = true;
								cp = false;
							}
						}else{
							cp=false;
						}
					}
				}
			}
			break;
		case 1:
			bool isTen=false;
			bool isKing=false;
			isHasNiu = true;
			// The sum includes the joker's 100, which adds nothing mod ten, so this really tests
			// the three non-joker cards other than i. When it matches, i pairs with the joker for
			// a score of 10, and the break ends the search.
			for (int i = 0; i < 5; i++) {
				if (i!=firstJoker) {
					int anotherCount =0;
					for(int k=0;k<5;k++){
						if(k!=i){
							anotherCount+=tempCard[k];
						}
					}
					if(anotherCount%10==0){
						result = 10;
						int addNum = 0;
						for (int k = 0; k < 5; k++) {
							if (k != i && k!=firstJoker) {
								cardHasNiu[addNum] = cardName[k];
								addNum++;
							}
						}
						isTen=true;
						break;
					}
				}
			}
			
			// Failing that, find two non-joker cards that make a multiple of ten, and let the
			// joker complete the group with the other two. A later matching pair overwrites an
			// earlier one.
			if (!isTen) {
				for (int i = 0; i < 5; i++) {
					if (i!=firstJoker) {
						int node = 0;
						int two = i;
						bool cp=true;
						while (cp) {
							two++;
							if (two != firstJoker) {
								if(two < 5){
									node = tempCard[i]+tempCard[two];
									if (node%10==0) {
										result = 10;
										
										int addNum = 0;
										for (int k = 0; k < 5; k++) {
											if (k != i && k !=two) {
												cardHasNiu[addNum] = cardName[k];
												addNum++;
											}
										}
										isKing=true;
										cp=false;
									}
								}else {
									cp=false;
								}
							}
						}
					}
				}
			}
			
			// Otherwise the joker joins the group, and the score is the best units digit of any
			// non-joker pair. The strict comparison keeps the first pair that reaches it. For
			// example, pairs 4+3 and 2+6 give 7 and 8, so the score is 8.
			if (!isKing && !isTen) {
				int finalResult = 0;
				for (int i = 0; i < 5; i++) {
					if (i != firstJoker) {
						int two = i;
						bool cp=true;
						while (cp) {
							two++;
							if (two != firstJoker) {
								if (two < 5) {
									if(finalResult<(tempCard[i]+tempCard[two])%10){
										finalResult = (tempCard[i] + tempCard[two])%10;
										
										int addNum = 0;
										for (int k = 0; k < 5; k++) {
											if (k != i && k != two) {
												cardHasNiu[addNum] = cardName[k];
												addNum++;
											}
										}
										
										result = finalResult;
									}
								}else{
									cp=false;
								}
							}
						}
					}
				}
			}
			break;
		// Two jokers always score 10. The steps below only choose which three codes go into
		// cardHasNiu.
		case 2:
			isHasNiu = true;
			result = 10;
			bool isThreeTen=false;
			bool isFourTen=false;
			int total = 0;
			for (int i = 0; i < 5; i++) {
				if (i!=firstJoker && i!=secondJoker) {
					total+=tempCard[i];
				}
			}
			if (total%10==0) {
				isThreeTen=true;
				int addNum = 0;
				for (int i = 0; i < 5; i++) {
					if (i != firstJoker && i != secondJoker) {
						cardHasNiu[addNum] = cardName[i];
						addNum++;
					}
				}
			}
			
			// Second choice: two non-joker cards that make a multiple of ten, plus the first
			// joker.
			if (!isThreeTen) {
				for (int one = 0; one < 5; one++) {
					if (one!=firstJoker && one!=secondJoker) {
						total = 0;
						for (int i = 0; i < 5; i++) {
							if (i!=firstJoker && i!=secondJoker && i!=one) {
								total+=tempCard[i];
							}
						}
						
						if (total%10==0) {
							isFourTen=true;
							int addNum = 0;
							for (int i = 0; i < 5; i++) {
								if (i != firstJoker && i!=secondJoker && i!=one) {
									cardHasNiu[addNum] = cardName[i];
									addNum++;
								}
							}
							cardHasNiu[2] = cardName[firstJoker];
						}
					}
				}
			}
			
			// Third choice: drop the last non-joker card worth 10 and group the other two with the
			// first joker. If no such card exists, use the first two non-joker cards and the first
			// joker.
			if (!isFourTen && !isThreeTen) {
				int tenNum = -1;
				for (int i = 0; i < 5; i++) {
					if(i!=firstJoker && i!=secondJoker && tempCard[i]==10){
						tenNum = i;
					}
				}
				
				if (tenNum>=0) {
					int addNum = 0;
					for (int i = 0; i < 5; i++) {
						if (i != firstJoker && i!=secondJoker && i!= tenNum) {
							cardHasNiu[addNum] = cardName[i];
							addNum++;
						}
					}
					cardHasNiu[2] = cardName[firstJoker];
					
				}else{
					int addNum = 0;
					for (int i = 0; i < 5; i++) {
						if (i != firstJoker && i!=secondJoker) {
							if (addNum < 2) {
								cardHasNiu[addNum] = cardName[i];
								addNum++;
							}else if (addNum == 2) {
								cardHasNiu[addNum] = cardName[firstJoker];
							}
						}
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// The result parameter hides the field of the same name. Card buttons are disabled before the
	/// hand is shown.
	/// </summary>
	public void ShowCard(int a1,int a2,int a3, int result,int sex,bool isPlayAudio){
		for (int i = 0; i<5; i++) {
			if (card[i].GetComponent<UIButton>()) {
				card[i].GetComponent<UIButton>().enabled = false;
			}
		}
		
		if (result > 0) {
			int otherCard1=-1;
			int otherCard2=-1;
			card[0].GetComponent<UISprite>().spriteName = a1.ToString();
			card[1].GetComponent<UISprite>().spriteName = a2.ToString();
			card[2].GetComponent<UISprite>().spriteName = a3.ToString();
			// Slots 3 and 4 get the cardName codes that match none of a1..a3. The first such code
			// becomes otherCard1, and the last different one becomes otherCard2.
			for (int j=0; j<cardName.Length; j++) {
				if (otherCard1==-1) {
					if (cardName[j]!=a1 && cardName[j]!=a2 && cardName[j]!=a3) {
						otherCard1 = cardName[j];
					}
				}else{
					if (cardName[j]!=a1 && cardName[j]!=a2 && cardName[j]!=a3 && cardName[j]!=otherCard1) {
						otherCard2 = cardName[j];
					}
				}
			}
			card[3].GetComponent<UISprite>().spriteName = otherCard1.ToString();
			card[4].GetComponent<UISprite>().spriteName = otherCard2.ToString();
		}
		
		if (result > 0) {
			PlayAnim ();
		}else{
			ResetAnim ();
		}
		
		sptResult.SetActive (true);
		// For example, 7 selects sprite "Niu_7". A score of 10 also turns on the effect.
		sptResult.GetComponent<UISprite> ().spriteName = "Niu_" + result;
		if (result == 10) {
			effect.SetActive (true);
		}
		
		for (int i = 0; i < card.Length; i++) {
			if (result == 0) {
				card[i].GetComponent<UISprite>().color = colorGray;
			}else{
				card[i].GetComponent<UISprite>().color = colorNormal;
			}
		}
		
		if (UserInfo.isSoundOpen && isPlayAudio) {
			PlayAudio (result, sex);
		}
	}
	
	/// <summary>
	/// Codes 0–9 give 1–10. Codes 13, 29, 45 and 61 give 1. Codes 17–25 give 2–10 (20 gives 5), and
	/// 33–41 and 49–57 follow the same pattern. Codes 10–12, 26–28, 42–44 and 58–60 give 10. Codes
	/// 78 and 79 are jokers worth 100, and any other code gives 0.
	/// </summary>
	private int GetCardCount(int cardName){
		if (cardName <= 9) {
			return cardName+1;
		}else if (cardName >= 10 && cardName <=12) {
			return 10;
		}else if (cardName == 13 || cardName == 29 || cardName == 45 || cardName == 61) {
			return 1;
		}else if (cardName >= 17 && cardName <=25) {
			return cardName-15;
		}else if (cardName >= 26 && cardName <=28) {
			return 10;
		}else if (cardName >= 33 && cardName <=41) {
			return cardName-31;
		}else if (cardName >= 42 && cardName <=44) {
			return 10;
		}else if (cardName >= 49 && cardName <=57) {
			return cardName-47;
		}else if (cardName >= 58 && cardName <=60) {
			return 10;
		}else if (cardName == 78 || cardName == 79) {
			return 100;
		}
		return 0;
	}
	
	/// <summary>
	/// sex 0 loads the female clip from Resources, for example "NiuNiuResult/F_Niu_10". Any other
	/// value loads the male clip.
	/// </summary>
	private  void PlayAudio(int result,int sex){
		if (sex == 0) {
			string file="NiuNiuResult/F_Niu_" +result;
			AudioClip clip=(AudioClip)Resources.Load(file,typeof(AudioClip));
			GetComponent<AudioSource> ().PlayOneShot(clip);
		} else {
			string file="NiuNiuResult/M_Niu_" +result;
			AudioClip clip=(AudioClip)Resources.Load(file,typeof(AudioClip));
			GetComponent<AudioSource> ().PlayOneShot(clip);
		}
	}
	
	/// <summary>
	/// Only tweens that each card actually has are played here, or rewound by ResetAnim.
	/// </summary>
	private void  PlayAnim(){ 
		for(int i=0;i<5;i++){
			if(card[i].gameObject.GetComponent<TweenPosition>()!=null){
				card[i].gameObject.GetComponent<TweenPosition>().PlayForward();
			}
			if(card[i].gameObject.GetComponent<TweenScale>()!=null){
				card[i].gameObject.GetComponent<TweenScale>().PlayForward();
			}
		}
	}
	
	private void ResetAnim(){
		for(int i=0;i<5;i++){
			if(card[i].gameObject.GetComponent<TweenPosition>()!=null){
				card[i].gameObject.GetComponent<TweenPosition>().ResetToBeginning();
			}
			if(card[i].gameObject.GetComponent<TweenScale>()!=null){
				card[i].gameObject.GetComponent<TweenScale>().ResetToBeginning();
			}
		}
	}
}
