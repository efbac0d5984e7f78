/*
 * Drives the text and robot position tweens together, forward or in reverse.
 */
using UnityEngine;

public class BtnUnColAnim_TB : MonoBehaviour {
	public TweenPosition text;
	public TweenPosition robot;
	
	public void PlayAnim(){
		text.PlayForward ();
		robot.PlayForward ();
	}
	
	public void PlayReverse(){
		text.PlayReverse ();
		robot.PlayReverse ();
	}
}
