/*
 * On every enable, shows the login dialog and hides the register dialog.
 */
using UnityEngine;

public class PnlMain : MonoBehaviour
{
	public GameObject dlgLogin;
	public GameObject dlgRegister;
	
	void OnEnable ()
	{
		dlgLogin.SetActive(true);
		dlgRegister.SetActive(false);
	}
}
