/*
 * Shared enums and data structs for the fish game, the card games and the network protocol. The
 * global FishTrace holds a Vector3 path with its total distance. The protocol FishTrace holds
 * FPoint points with a count, fish kind, fish ID and trace type.
 */
using UnityEngine;
using cyteLix.Net.protcol;

#region Log

public enum FishState
{
    Pause,
    Normal,
}

#endregion

#region Control

public enum ShootState
{
    Normal = 0,
    Auto,
}

public enum PlayerState
{
    Default,
    PowerPlay,
}

public enum RecycleModel
{
    Self,
    Parent,
}

public enum FishGameView
{
    RollBack = 0,
    Default,
}

public enum AnimatKind
{
    Frame,
    Rot,
}

#endregion

#region Camera

public enum ShootDir
{
    Up = 0,
    Dowm,
    Left,
    Right,
}

#endregion

#region Config

public enum BulletKind
{
    Normal_1,
    Normal_2,
    Normal_3,
    Normal_4,
    Ion_1,
    Ion_2,
    Ion_3,
    Ion_4,
    /// <summary>
    /// Unknow has value 8, after the four Normal and four Ion kinds.
    /// </summary>
    Unknow,
}

public enum BuyBulletKind
{
    Once = 0,
    /// <summary>
    /// Values are explicit: Once is 0 and All is 4, with no members between them.
    /// </summary>
    All = 4,
}

public enum FishKind
{
    FISHKIND_01,
    FISHKIND_02,
    FISHKIND_03,
    FISHKIND_04,
    FISHKIND_05,
    FISHKIND_06,
    FISHKIND_07,
    FISHKIND_08,
    FISHKIND_09,
    FISHKIND_10,
    FISHKIND_11,
    FISHKIND_12,
    FISHKIND_13,
    FISHKIND_14,
    FISHKIND_15,
    FISHKIND_16,
    FISHKIND_17,
    FISHKIND_18,
    FISHKIND_19,
    FISHKIND_20,
    FISHKIND_21,
    FISHKIND_22,
    FISHKIND_23,
    FISHKIND_24,
    FISHKIND_25,
    FISHKIND_26,
    FISHKIND_27,
    FISHKIND_28,
    FISHKIND_29,
    FISHKIND_30,
    FISHKIND_31,
    FISHKIND_32,
    FISHKIND_33,
    FISHKIND_34,
    FISHKIND_35,
    FISHKIND_36,
    FISHKIND_37,
    FISHKIND_38,
    FISHKIND_39,
    FISHKIND_40,
    /// <summary>
    /// Unknow follows FISHKIND_40, so it has value 40 and the fish kinds run from 0 to 39.
    /// </summary>
    Unknow,
}

public enum SceneKind
{
    Scene_1,
    Scene_2,
    Scene_3,
    Scene_4,
    Scene_5,
    Unknow,
}

public enum Game
{
    /// <summary>
    /// Starts at an explicit 0, so NiuNiuTongBi is 2 and FishGame is 3.
    /// </summary>
    NiuNiu2 = 0,
    NiuNiu4,
    NiuNiuTongBi,
    FishGame,
}

public enum TaskState
{
    Receive = 0,
    UnDone,
    Done,
}
#endregion

#region 一些自定义的结构

/// <summary>
/// 鱼的轨迹
/// </summary>
public struct FishTrace
{
    //路径
    public Vector3[] path;
    //整个距离
    public float distance;
}

#endregion

#region 鱼群相关
/// <summary>
/// 轨迹类型
/// </summary>
public enum TraceType
{
    Liner = 0,//线性
    Bezire,//圆形轨迹
    Unknow,
}
#endregion

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Protocol form of a fish trace, with count kept as a field separate from the points array.
    /// </summary>
    public struct FishTrace
    {
        public FPoint[] points;
        public int count;
        public FishKind fishKind;
        public int fishID;
        public TraceType traceType;
    }

    public struct BulletPrice
    {
        public int price;
        public int bullets;
    }

    /// <summary>
    /// Two-dimensional point; unlike the Vector3 path of the global FishTrace, it has no z.
    /// </summary>
    public struct FPoint
    {
        public float x;
        public float y;
    }
    
}
