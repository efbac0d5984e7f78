/// <summary>
/// 动画播放
/// </summary>

using UnityEngine;

public class AnimPlay : MonoBehaviour
{
    private UI2DSprite _component;
    public Sprite[] sprites;
    private int count = 0;
    public float animRates = .1f;

    void Start()
    {
        _component = GetComponent<UI2DSprite>();
    }

    void OnEnable()
    {
        // Ticks start at once and repeat every animRates seconds. The rate is read only here, so a
        // change takes effect on the next enable.
        InvokeRepeating("PlayAnim", 0, animRates);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void PlayAnim()
    {
        _component.sprite2D = sprites[count];

        count++;

        // Wraps the index: with three sprites it cycles 0, 1, 2, 0.
        count = count%sprites.Length;
    }
}
