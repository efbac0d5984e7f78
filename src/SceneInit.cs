using UnityEngine;
using System.Collections;

public class SceneInit : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
        // Started by name, so renaming LoadScene breaks the switch to SceneLogin.
        StartCoroutine("LoadScene");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LoadScene()
    {
        AsyncOperation adync = Application.LoadLevelAsync("SceneLogin");

        yield return adync;
    }
}
