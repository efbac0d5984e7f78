/*
 * Decodes the betting or hog game status snapshot for two seats: timing settings, card counts and
 * hands, split hands, the tagUserResult_NiuNiu2 betting state and room limits. UnPackBody reads
 * everything in one fixed pass. Filler is consumed with ReadByte or ReadInt calls whose results
 * are discarded, rather than with Pad. Each of those reads advances the position, so removing one
 * shifts every later field.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_2_StatusBetOrHog : DataBase
    {
        public Byte iVersion;				/**< 游戏主要版本号 */
        public Byte iVersion2;				/**< 游戏次要版本号 */
        public Byte iThinkTime;				/**< 游戏思考时间 */
        public Byte iBeginTime;				/**< 游戏开始时间 */
        public Byte iAllCardCount;			/**< 一副牌的张数 */
        public Byte iBeenPlayGame;			/**< 当前已经进行游戏的时间 */
        public Byte iCallScoreTime;				/**< 叫地主时间 */
        public Byte iXiaZhuTime;				/**< 下注时间 */
        public Byte iSysCardCount;			     /**< 游戏底牌张数 */
        public Byte[] iUserCardCount = new Byte[2];		/**< 每个玩家的手牌张数 */
        /// <summary>
        /// Two rows of ten cards; the read fills row 0 completely before row 1.
        /// </summary>
        public Byte[,] iUserCard = new Byte[2, 10];	/**< 玩家手牌 */
        public Byte[] iUserCardCountSplit = new Byte[2];		/**< 每个玩家分牌手牌张数 */
        public Byte[,] iUserCardSplit = new Byte[2, 10];	/**< 玩家分牌手牌 */
        public Byte iGameFlag;
        public int iUpGradePeople;			/**< 纪錼人物代号 */
        public int iRoomBasePoint;			/**< 房间底分*/
        public int iRunPublish;				/**< 跑分 */
        public long[] iLimitNote = new long[2];			/**< 房间下注限制*/
        public int iBaseNote;				/**< 底注*/
        public long[] iTotalNote = new long[2];			/**< 大小盲下注总量*/
        public int iCardShape;						//牌 的形状
        public Byte bGameType;				/**< 游戏类型 0-抢庄牌 1-固定庄牌*/
        public Byte iGameNoteSetType;		/**< 游戏下注方式 0-固定 下注 1-玩家自行设置下注*/
        public int bIsSuper;							//是否超级房间
        public int bPlayer;							//是否玩家
        public tagUserResult_NiuNiu2 tag = new tagUserResult_NiuNiu2();

        public MSG_GR_R_2_StatusBetOrHog()
        {
        }

        override protected void UnPackBody()
        {
            this.iVersion = ReadByte();
            this.iVersion2 = ReadByte();
            this.iThinkTime = ReadByte();
            this.iBeginTime = ReadByte();
            this.iAllCardCount = ReadByte();
            this.iBeenPlayGame = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            this.iSysCardCount = ReadByte();

            // The per-seat arrays come in this order: hand counts, hands, split counts, split
            // hands, 44 bytes in all.
            for (int i = 0; i < 2; ++i)
                this.iUserCardCount[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCard[i, j] = ReadByte();

            for (int i = 0; i < 2; ++i)
                this.iUserCardCountSplit[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCardSplit[i, j] = ReadByte();

            this.iGameFlag = ReadByte();
            // Two discarded filler bytes. Together with the nine bytes above, the 44 card bytes
            // and iGameFlag, they put the position 56 bytes into the body when the tag block
            // starts.
            ReadByte();
            ReadByte();

            // The tag block is six bytes, two filler bytes, then ints; MSG_GR_R_2_WaitForShowCard
            // reads it with the same sequence.
            tag.bCountNotePeople = ReadByte();
            tag.bAddTime = ReadByte();
            tag.iNowBigNoteStyle = ReadByte();
            tag.iNowBigPeople = ReadByte();
            tag.iOutPeople = ReadByte();
            tag.iSplitStation = ReadByte();
            ReadByte();
            ReadByte();
            tag.iNowBigNote = ReadInt();
            tag.iTotalNote = ReadInt();
            for (int i = 0; i < 2; ++i)
                tag.iUserStation[i] = ReadInt();
            tag.iFirstOutPeople = ReadInt();
            for (int i = 0; i < 2; ++i)
                tag.iUserNote[i] = ReadInt();
            // bSplit is followed by three discarded bytes that round off the tag block before the
            // int fields.
            tag.bSplit = ReadByte();
            ReadByte();
            ReadByte();
            ReadByte();

            this.iUpGradePeople = ReadInt();
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            // A discarded int between iRunPublish and the 64-bit limits; another sits between
            // iBaseNote and iTotalNote.
            ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iLimitNote[i] = ReadInt64();
            this.iBaseNote = ReadInt();
            ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iTotalNote[i] = ReadInt64();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            // Two discarded bytes after the two game type bytes, before bIsSuper.
            ReadByte();
            ReadByte();
            this.bIsSuper = ReadInt();
            this.bPlayer = ReadInt();
        }
    }

    /// <summary>
    /// Betting state used by both niu niu status messages; it has no read code of its own and is
    /// filled by the message that contains it.
    /// </summary>
    public class tagUserResult_NiuNiu2
    {
        public byte bCountNotePeople;		//倒计时下注人数
        public byte bAddTime;				//用来标记亮亮，是否已经触发倒计时加了
        public byte iNowBigNoteStyle;		//当前最大下注方式
        public byte iNowBigPeople;			//当前最大下注人的位置虚拟值
        public byte iOutPeople;				//下注人
        public byte iSplitStation;			//分牌玩家
        public int iNowBigNote;				//当前最大下注金额
        public int iTotalNote;				//游戏总的下注金额

        /// <summary>
        /// Two-seat arrays allocated with the object; the readers index 0 and 1.
        /// </summary>
        public int[] iUserStation = new int[2];		//游戏玩家玩家拥有的牌座号码
        public int iFirstOutPeople;			//第一个下注人

        public int[] iUserNote = new int[2];			//玩家下的注
        public byte bSplit;				    //是否分牌
    }
}
