/*
 * Decodes the wait-for-agree status: timing bytes, base point, run score, two 64-bit bet limits,
 * the base note, card shape, game type flags and a single 64-bit limit. UnPackBody reads these
 * straight through with no Pad calls or discarded reads, so each field starts right after the
 * previous one.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_2_WaitAgreeStatus : DataBase
    {
        public Byte iVersion;               /**< 游戏主要版本号 */
        public Byte iVersion2;				/**< 游戏次要版本号 */
        public Byte iThinkTime;				/**< 游戏思考时间 */
        public Byte iBeginTime;				/**< 游戏开始时间 */
        public Byte iCallScoreTime;         /**< 倒计时时间 */
        public Byte iXiaZhuTime;            /**< 下注时间 */
        public Byte iAllCardCount;          /**< 一副牌的张数 */
        public int iRoomBasePoint;			/**< 房间底分*/
        public int iRunPublish;				/**< 跑分 */
        public long[] iLimitNote = new long[2];			/**< 房间下注限制*/
        public int iBaseNote;				/**< 底注*/
        public int iCardShape;				//牌 的形状   普通房间不判断该字段
        public Byte bGameType;				/**< 游戏类型 0-抢庄牌 1-固定庄牌*/
        public Byte iGameNoteSetType;		/**< 游戏下注方式 0-固定 下注 1-玩家自行设置下注*/
        public Byte bIsSuper;               /**< 下注 1-超级房间*/
        public long i64LimitNote;

        public MSG_GR_R_2_WaitAgreeStatus()
        {
        }

        override protected void UnPackBody()
        {
            this.iVersion = ReadByte();
            this.iVersion2 = ReadByte();
            this.iThinkTime = ReadByte();
            this.iBeginTime = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            this.iAllCardCount = ReadByte();
            // This first int follows seven bytes directly, so it starts at body offset 7.
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iLimitNote[i] = ReadInt64();
            this.iBaseNote = ReadInt();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            this.bIsSuper = ReadByte();
            // i64LimitNote is a separate 64-bit value read after bIsSuper, not one of the
            // iLimitNote entries.
            this.i64LimitNote = ReadInt64();
        }
    }
}
