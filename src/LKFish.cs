using UnityEngine;

public class LKFish : Fish
{
    public int mul;
    public Sprite[] num;

    private SpriteRenderer render_l;
    private SpriteRenderer render_r;
    private Transform mulRoot;
    private int index_l;
    private int index_r;

    /// <summary>
    /// The multiplier counts up from the FISHKIND_21 config value by one each second until it
    /// reaches fishLK_maxMul.
    /// </summary>
    public void DisPlayMul()
    {
        mul = FishGameController.gameConfig.fish_mul[(int)FishKind.FISHKIND_21];
        mulRoot = transform.Find("mul");
        render_l = transform.Find("mul/num_1").GetComponent<SpriteRenderer>();
        render_r = transform.Find("mul/num_2").GetComponent<SpriteRenderer>();
        InvokeRepeating("UpdateMul", 0, 1.0f);
        InvokeRepeating("UpdateSca", 0, 0.5f);
    }

    void UpdateMul()
    {
        if (mul > FishGameController.gameConfig.fishLK_maxMul)
        {
            mul = FishGameController.gameConfig.fishLK_maxMul;
            CancelInvoke("UpdateMul");
        }

        // Gives the tens digit: 123 gives (123-100)*10/100 = 2. Only two digits are shown, so
        // hundreds are dropped.
        index_l = (mul - (mul / 100) * 100) * 10 / 100;
        // Gives the units digit: 123 gives 3.
        index_r = (mul - (mul / 10) * 10) * 10 / 10;

        render_l.sprite = num[index_l];
        render_r.sprite = num[index_r];
        // mul is raised after it is shown, so the first tick displays the starting value.
        mul++;
    }

    void UpdateSca()
    {
        // When the fish is flipped about y, the digits are mirrored back so they still read
        // correctly.
        if (Mathf.Abs(transform.eulerAngles.y) >= 170 && Mathf.Abs(transform.eulerAngles.y) <= 190)
        {
            if (mulRoot.localScale != new Vector3(-1, 1, 1))
            {
                mulRoot.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            if (mulRoot.localScale != Vector3.one)
            {
                mulRoot.localScale = Vector3.one;
            }
        }
    }
}
