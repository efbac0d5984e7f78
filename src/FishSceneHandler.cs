/*
 * Plays the background transition between scenes. Switch slides a second sprite in over six
 * seconds, and SwitchFinished fires OnFinishedEvent once, then makes the new sprite the main
 * background.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class FishSceneHandler : MonoBehaviour
{
    private static FishSceneHandler _instance;
    public static FishSceneHandler Instance { get { return _instance; } }
    public Sprite[] sprites;

    private SpriteRenderer mRender;
    private SpriteRenderer nRedner;
    private SpriteRenderer mWater;

    public event Action OnFinishedEvent;

    private void Start()
    {
        // Instance is assigned in Start, so callers get null until this component's first frame.
        _instance = this;
        mRender = transform.GetComponent<SpriteRenderer>();
        nRedner = transform.Find("next").GetComponent<SpriteRenderer>();
        mWater = transform.Find("water").GetComponent<SpriteRenderer>();
    }

    private void Update()
    {

    }

    public void Switch(int index)
    {
        // Indices above 2 wrap back by 3; for example, 4 becomes 1, so three sprites cover indices
        // 0 to 5.
        if (index > 2)
        {
            index -= 3;
        }
        nRedner.sprite = sprites[index];
        nRedner.transform.localPosition = new Vector3(12f, 0, 0);
        nRedner.gameObject.SetActive(true);
        // The water layer is raised in sort order during the slide and lowered to -1 again in
        // SwitchFinished.
        mWater.sortingOrder = 6;
        nRedner.transform.DOLocalMoveX(0, 6f).SetEase(Ease.Linear).OnComplete(SwitchFinished);
    }

    private void SwitchFinished()
    {
        if (OnFinishedEvent != null)
        {
            OnFinishedEvent();
        }
        // Clearing the event drops every handler after one use, so callers must subscribe again
        // for each switch.
        OnFinishedEvent = null;
        nRedner.gameObject.SetActive(false);
        mWater.sortingOrder = -1;
        mRender.sprite = nRedner.sprite;
    }
}
