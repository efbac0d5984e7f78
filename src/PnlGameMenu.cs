/*
 * Each time the menu is enabled, it resets to the game grid and hides the room grid.
 */
using UnityEngine;

using cyteLix.Net;
using cyteLix.Net.protcol;

public class PnlGameMenu : MonoBehaviour
{
	public GameObject pnlGameGrid;
	public GameObject pnlRoomGrid;
	
	void OnEnable()
	{
		pnlGameGrid.SetActive(true);
		pnlRoomGrid.SetActive(false);
	}
}
