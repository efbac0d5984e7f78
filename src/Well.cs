/*
 * On start, moves this object to the middle of the screen edge its name matches, converted to
 * world space.
 */
using DG.Tweening;
using UnityEngine;

public class Well : MonoBehaviour
{
    private Vector3 pos;

    // Use this for initialization
    void Start()
    {
        // Names matching no edge leave pos at its default zero vector, placing the object at the
        // world origin.
        if(transform.name == "left")
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 0));
        }

        if (transform.name == "right")
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, 0));
        }

        if (transform.name == "top")
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, 0));
        }

        if (transform.name == "bottom")
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 0));
        }

        // Drops the depth from the camera conversion, keeping the object on the z = 0 plane.
        pos.z = 0;
        transform.position = pos;
        
    }
    
    // Update is called once per frame
    void Update () {
		
	}
}
