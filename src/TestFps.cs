/*
 * Counts frames over each window of at least one second and shows the count on the UILabel,
 * colored by rate.
 */
using UnityEngine;

public class TestFps : MonoBehaviour {

    UILabel lbl;

    int i = 0;

    float timer = 0.0f;

    void Start()
    {
        lbl = GetComponent<UILabel>();
    }

	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        i++;
        if (timer >= 1.0f)
        {
            timer = 0;

            // For example, 40 frames gives yellow; 45 or more gives green, and fewer than 30 gives
            // red.
            if (i >= 45)
            {
                lbl.color = Color.green;
            }
            else if (i >= 30 && i < 45)
            {
                lbl.color = Color.yellow;
            }
            else if (i < 30)
            {
                lbl.color = Color.red;
            }
            lbl.text = i.ToString();
            i = 0;
        }
	}
   
}
