using UnityEngine;

public class LblCoinResult : MonoBehaviour {

    //金币结果

    public LblCoinResult()
    {
    }  

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

	}

    private void OnEnable()
    {
        GetComponent<TweenScale>().PlayForward();
        GetComponent<TweenAlpha>().PlayForward();
    }

    private void OnDisable()
    {
        // Resetting on disable makes the next enable replay both tweens from the start.
        GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<TweenScale>().ResetToBeginning();
    }
}
