/*
 * Lays out room buttons in a grid of two rows. AddRoom instantiates the prefab under container and
 * positions it relative to the rooms added before it. The tween methods, called by name through
 * InvokeAnim, act on every live room. Enabling resets the container's x to 1.
 */
using UnityEngine;
using System.Collections.Generic;

using cyteLix.Net;
using cyteLix.Net.protcol;

public class PnlRoomGrid : MonoBehaviour
{
	public GameObject gameRoom;
	public Transform container;
	public AudioClip btn_2;

	private PnlGameMenu gameMenu;
	
	/// <summary>
	/// Holds references only; OnDisable clears it without destroying the objects, so the next
	/// AddRoom starts again at the first slot.
	/// </summary>
	private List<GameObject> roomList = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		gameMenu = transform.parent.GetComponent<PnlGameMenu>();
	}

	void OnEnable()
	{
		container.localPosition=new Vector3(1,container.localPosition.y,container.localPosition.z);
	}

	void OnDisable()
	{
		roomList.Clear();
	}

	public BtnRoom AddRoom()
	{
		GameObject obj= Instantiate(gameRoom,transform.position,Quaternion.identity) as GameObject;
		obj.transform.parent=container;
		obj.transform.localScale=Vector3.one * 0.002777778f;

		// An odd count places the new room 211 below the previous one; an even count places it 332
		// right of the room two back, e.g. rooms at (-332,113), (-332,-98), (0,113), (0,-98).
		if(roomList.Count > 0)
		{
			if(roomList.Count % 2 !=0)
			{
				obj.transform.localPosition=new Vector3(roomList[roomList.Count -1].transform.localPosition.x,roomList[roomList.Count -1].transform.localPosition.y - 211,0);
			}
			else
			{
				obj.transform.localPosition = new Vector3(roomList[roomList.Count -2].transform.localPosition.x +332,roomList[roomList.Count -2].transform.localPosition.y,0);
			}
		}
		else
		{
			obj.transform.localPosition=new Vector3(-332,113,0);
		}

		roomList.Add(obj);
		return obj.GetComponent<BtnRoom>();
	}
	
	public void InvokeAnim(string methodStr,float time)
	{
		Invoke(methodStr,time);
	}

	void PlayAnim()
	{
		foreach(GameObject obj in roomList)
		{
			// Skips entries whose objects have been destroyed.
			if(obj)
			{
				obj.GetComponent<TweenScale>().PlayForward();
			}
		}
	}
	
	void ReverseAnim()
	{
		foreach(GameObject obj in roomList)
		{
			if(obj)
			{
				obj.GetComponent<TweenScale>().PlayReverse();
			}
		}
	}
	
	void ResetAnim()
	{
		foreach(GameObject obj in roomList)
		{
			if(obj)
			{
				obj.GetComponent<TweenScale>().ResetToBeginning();
			}
		}
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
