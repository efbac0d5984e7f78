/*
 * Alternates the sprite between two win frames every 0.3 s while enabled.
 */
using UnityEngine;

public class EffectWin_TB : MonoBehaviour {
	
	private int index=0;
	
	
	void OnEnable(){
		InvokeRepeating ("ChangeSprite", 0.3f, 0.3f);

	}
	
	void OnDisable(){
		CancelInvoke ("ChangeSprite");
	}
	
	private void ChangeSprite(){
		// Toggles between 0 and 1. It is not reset on disable.
		index ++;
		index = index % 2;
		switch (index) {
		case 0:
			GetComponent<UISprite>().spriteName = "effect_TB_win_1";
			break;
		case 1:
			GetComponent<UISprite>().spriteName = "effect_TB_win_2";
			break;
		}
	}
}
