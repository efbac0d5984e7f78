/*
 * Decodes the wait-for-next-round status, reading the fields in declaration order with no padding.
 * Bytes and ints are interleaved: two version bytes come before the base point int, and
 * iBeenPlayGame sits between two ints, so the int offsets are not multiples of four.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_2_WaitForNext : DataBase
    {
        public Byte iVersion;				/**< 游戏主要版本号 */
        public Byte iVersion2;				/**< 游戏次要版本号 */
        public int iRoomBasePoint;			/**< 房间底分*/
        public int iRunPublish;				/**< 跑分 */
        public Byte iThinkTime;				/**< 游戏思考时间 */
        public Byte iBeginTime;				/**< 游戏开始时间 */
        public Byte iAllCardCount;			/**< 一副牌的张数 */
        public Byte iCallScoreTime;				/**< 倒计时时间 */
        public Byte iXiaZhuTime;				/**< 下注时间 */
        public int iUpGradePeople;			/**< 纪錼人物代号 */
        public Byte iBeenPlayGame;			/**< 当前已经进行游戏的时间 */
        public int iCardShape;						//牌 的形状
        public Byte bGameType;				/**< 游戏类型 0-抢庄牌 1-固定庄牌*/
        public Byte iGameNoteSetType;		/**< 游戏下注方式 0-固定 下注 1-玩家自行设置下注*/
        public Byte bIsSuper;

        public MSG_GR_R_2_WaitForNext()
        {
        }

        override protected void UnPackBody()
        {
            this.iVersion = ReadByte();
            this.iVersion2 = ReadByte();
            // iRoomBasePoint starts at body offset 2, right after the two version bytes.
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            this.iThinkTime = ReadByte();
            this.iBeginTime = ReadByte();
            this.iAllCardCount = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            this.iUpGradePeople = ReadInt();
            // A single byte between iUpGradePeople and iCardShape; moving it changes the offset of
            // everything after it.
            this.iBeenPlayGame = ReadByte();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            this.bIsSuper = ReadByte();
        }
    }
}
