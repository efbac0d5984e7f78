/*
 * Numeric codes shared with the servers: the hall's main message IDs, the fixed header and
 * password lengths, the result codes of a failed bank operation, and the fishing room's message
 * IDs. PMessageID mixes two levels of ID. MDM_GR_GAME_MESSAGE_1 and C_BEHAVIOR_ID are main IDs,
 * MSG_GR_R_CALLBACK_STATION is sent under the first, and the IDs from MSG_GR_R_FISH_TRACE on are
 * sent under C_BEHAVIOR_ID.
 */
namespace cyteLix.Net
{
    /// <summary>
    /// 大厅消息主类型
    /// </summary>
    public class MAIN_ID
    {
        public const uint MAIN_HALL_INFO = 101;    //游戏列表
        public const uint MAIN_PHONE = 106;        //大厅辅助功能
        public const uint MAIN_MONEY = 121;        //银行
        public const uint MAIN_MOBILE = 250;       //账户服务
    }

    public class NetDefine
    {
        public const uint HEADER_LEN = 20;         //数据包头长度
    }

    public class NetConstDefine
    {
        public const int PASSWORD_LEN = 50;        //密码长度
    }

    /// <summary>
    /// 银行操作失败的处理代码
    /// </summary>
    public enum SituationType
    {
        /// <summary>
        /// No code 2 is defined; an undefined number still casts to SituationType without error and
        /// matches none of these members.
        /// </summary>
        ST_NOT_ENOUGH_MONEY = 1,                   //余额不足
        ST_NOT_SAME_PASSWORD = 3,                  //密码错误
        ST_TRANSFER_NORMAL = 4,                    //赠送错误
        ST_TRANSFER_NOTFIND = 5,                   //赠送目标不存在
        ST_TRANSFER_PASSWORD = 6,                  //保险箱密码错误
        ST_TRANSFER_NOMONEY = 7,                   //银行总额太小
        ST_TRANSFER_LIMIT_MONEY = 8,               //单笔赠送数目太少
        ST_TRANSFER_LIMIT_MONEY_MULI = 9,          //单笔赠送数目必须是某数的倍数
        ST_TRANSFER_LIMIT_NOTENOUGH_MONEY = 10,    //银行金额不够本次赠送
        ST_TRANSFER_TOOOFTEN = 11,                 //当天赠送的次数太多了
        ST_TRANSFER_PROHIBIT = 12,                 //不准许普通用户转账
    }

    /// <summary>
    /// 捕鱼游戏消息类型
    /// </summary>
    public class PMessageID
    {
        public const uint MDM_GR_USER = 103;
        public const uint MDM_GR_P_2_REFRESH_USER_INFO = 6;
        public const uint MDM_GR_GAME_MESSAGE_1 = 150;
        public const uint MSG_GR_R_CALLBACK_STATION = 2;

        /// <summary>
        /// Several assistant IDs below reuse numbers that appear elsewhere, so a message is named
        /// by its main and assistant ID together.
        /// </summary>
        public const uint C_BEHAVIOR_ID = 180;
        public const uint MSG_GR_R_FISH_TRACE = 122;
        public const uint MSG_GR_R_EXCHANGE_FISHSCORE = 123;
        public const uint MSG_GR_R_USER_FIRE = 124;
        public const uint MSG_GR_R_CATCH_FISH = 125;
        public const uint MSG_GR_R_POWER_STATE_OUT = 126;
        public const uint MSG_GR_R_MOVE_AGAIN = 127;
        public const uint MSG_GR_R_CATCH_RANGE_FISH = 128;
        public const uint MSG_GR_R_CATCH_RANGE_FISH_RESULT = 129;
        public const uint MSG_GR_R_DISPLAYLK = 130;
        public const uint MSG_GR_R_SWITCH_SCENE = 131;
        public const uint MSG_GR_R_SCENE_END = 132;
        public const uint MSG_GR_R_ACCOUNT = 134;
        public const uint MSG_GR_R_MAINTAIN_READY = 135;
        public const uint MSG_GR_R_MAINTAIN = 136;
        public const uint MSG_RET_R_MAINTAIN_ROBOT_EXIT = 137;
        public const uint MSG_GR_R_TASK_PROGRESS = 138;
        public const uint MSG_GR_R_TASK_PRIZE = 139;
        public const uint MSG_GR_R_PUTSCORE = 140;
        public const uint MSG_GR_R_SINGLE_TASK_PRIZE = 141;
    }
}
