using UnityEngine;

/// <summary>
/// Maps wire indices to enums. Each mapping is zero based, so index n gives kind n+1, and any index
/// outside the table gives Unknow.
/// </summary>
public class EnumHandler : MonoBehaviour
{
    /// <summary>
    /// Index 0 to 4 gives Scene_1 to Scene_5.
    /// </summary>
    public static SceneKind GetSceneEnum(int index)
    {
        switch (index)
        {
            case 0:
                return SceneKind.Scene_1;
            case 1:
                return SceneKind.Scene_2;
            case 2:
                return SceneKind.Scene_3;
            case 3:
                return SceneKind.Scene_4;
            case 4:
                return SceneKind.Scene_5;
            default:
                return SceneKind.Unknow;
        }
    }

    /// <summary>
    /// Index 0 to 39 gives FISHKIND_01 to FISHKIND_40. This order has to match the enum range
    /// checks in Fish.DieEffect.
    /// </summary>
    public static FishKind GetFishEnum(int kind)
    {
        switch (kind)
        {
            case 0:
                return FishKind.FISHKIND_01;
            case 1:
                return FishKind.FISHKIND_02;
            case 2:
                return FishKind.FISHKIND_03;
            case 3:
                return FishKind.FISHKIND_04;
            case 4:
                return FishKind.FISHKIND_05;
            case 5:
                return FishKind.FISHKIND_06;
            case 6:
                return FishKind.FISHKIND_07;
            case 7:
                return FishKind.FISHKIND_08;
            case 8:
                return FishKind.FISHKIND_09;
            case 9:
                return FishKind.FISHKIND_10;
            case 10:
                return FishKind.FISHKIND_11;
            case 11:
                return FishKind.FISHKIND_12;
            case 12:
                return FishKind.FISHKIND_13;
            case 13:
                return FishKind.FISHKIND_14;
            case 14:
                return FishKind.FISHKIND_15;
            case 15:
                return FishKind.FISHKIND_16;
            case 16:
                return FishKind.FISHKIND_17;
            case 17:
                return FishKind.FISHKIND_18;
            case 18:
                return FishKind.FISHKIND_19;
            case 19:
                return FishKind.FISHKIND_20;
            case 20:
                return FishKind.FISHKIND_21;
            case 21:
                return FishKind.FISHKIND_22;
            case 22:
                return FishKind.FISHKIND_23;
            case 23:
                return FishKind.FISHKIND_24;
            case 24:
                return FishKind.FISHKIND_25;
            case 25:
                return FishKind.FISHKIND_26;
            case 26:
                return FishKind.FISHKIND_27;
            case 27:
                return FishKind.FISHKIND_28;
            case 28:
                return FishKind.FISHKIND_29;
            case 29:
                return FishKind.FISHKIND_30;
            case 30:
                return FishKind.FISHKIND_31;
            case 31:
                return FishKind.FISHKIND_32;
            case 32:
                return FishKind.FISHKIND_33;
            case 33:
                return FishKind.FISHKIND_34;
            case 34:
                return FishKind.FISHKIND_35;
            case 35:
                return FishKind.FISHKIND_36;
            case 36:
                return FishKind.FISHKIND_37;
            case 37:
                return FishKind.FISHKIND_38;
            case 38:
                return FishKind.FISHKIND_39;
            case 39:
                return FishKind.FISHKIND_40;
            default:
                return FishKind.Unknow;
        }
    }

    /// <summary>
    /// Indices 0 to 3 are the normal bullets and 4 to 7 the ion bullets. Bullet uses the enum value
    /// as an index into bullet_speed, so the config must list speeds in this same order.
    /// </summary>
    public static BulletKind GetBullet(int kind)
    {
        switch (kind)
        {
            case 0:
                return BulletKind.Normal_1;
            case 1:
                return BulletKind.Normal_2;
            case 2:
                return BulletKind.Normal_3;
            case 3:
                return BulletKind.Normal_4;
            case 4:
                return BulletKind.Ion_1;
            case 5:
                return BulletKind.Ion_2;
            case 6:
                return BulletKind.Ion_3;
            case 7:
                return BulletKind.Ion_4;
            default:
                return BulletKind.Unknow;
        }
    }

    /// <summary>
    /// Only two trace types exist: 0 is linear and 1 is Bezier.
    /// </summary>
    public static TraceType GetTrace(int kind)
    {
        switch (kind)
        {
            case 0:
                return TraceType.Liner;
            case 1:
                return TraceType.Bezire;
            default:
                return TraceType.Unknow;
        }
    }
}
