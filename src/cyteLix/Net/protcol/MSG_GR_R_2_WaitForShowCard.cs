/*
 * Decodes the wait-for-show-card status for two seats: timing bytes, the 28 merged system cards,
 * betting totals, seat numbers, the tagUserResult_NiuNiu2 block, hands, the three bull cards,
 * split hands and room type flags. UnPackBody reads one fixed sequence that mixes Pad calls with
 * ReadByte and ReadInt calls whose results are thrown away. Both kinds of filler advance the
 * position, so each one must stay where it is.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_2_WaitForShowCard : DataBase
    {
        public Byte iVersion;                   //游戏主要版本号 
        public Byte iVersion2;                  //游戏次要版本号 
        public Byte iThinkTime;                 //游戏思考时间 
        public Byte iBeginTime;                 //游戏开始时间 
        public Byte iAllCardCount;			/**< 一副牌的张数 */
        public Byte iBeenPlayGame;			/**< 当前已经进行游戏的时间 */
        /// <summary>
        /// Read in full by its length, so resizing it changes how many bytes are consumed before
        /// iSysCardCount.
        /// </summary>
        public Byte[] SysCard = new Byte[28];               //合并后的所有信息 最大28
        public Byte iSysCardCount;			    /**< 游戏底牌张数 */
        public Byte iCallScoreTime;                  //下注思考时间 
        public Byte iXiaZhuTime;                     //发牌思考时间 
        public long[] iLimitNote = new long[2];			/**< 房间下注限制*/
        public int iBaseNote;				/**< 底注*/
        public int iRoomBasePoint;			/**< 房间底分*/
        public int iRunPublish;				/**< 跑分 */
        public int iUpGradePeople;				    //主坐 
        public int iOutCardPeople;					//下注人 
        public int iFirstOutPeople;					//第一个下注人
        public long[] iTotalNote = new long[2];			/**< 大小盲下注总量*/
        public long[] iThisGameNote = new long[2];		/**< 大小盲下注总量*/
        public int[] iTotalGameNote = new int[2];			/**< 所有下注人总注数 */
        public int[] iUserStation = new int[2];			    /**< 游戏玩家玩家拥有的牌座号码 */
        public Byte bSplit;				                //是否分牌
        public Byte iSplitStation;				            //分牌玩家
        public int iCardShape;						//牌 的形状
        public Byte bGameType;				/**< 游戏类型 0-抢庄牌 1-固定庄牌*/
        public Byte iGameNoteSetType;		/**< 游戏下注方式 0-固定 下注 1-玩家自行设置下注*/
        public int bIsSuper;						    //是否超级房间
        public int bPlayer;							//是否玩家

        /// <summary>
        /// Created with the message and overwritten in place each time UnPackBody runs.
        /// </summary>
        public tagUserResult_NiuNiu2 tag = new tagUserResult_NiuNiu2();
        public Byte[] iUserCardCount = new Byte[2];		/**< 每个玩家的手牌张数 */
        public Byte[,] iUserCard = new Byte[2, 10];	/**< 玩家手牌 */
        public Byte[] bBullCard = new Byte[3];			////摆放位置 实际的数据
        public Byte[] iUserCardCountSplit = new Byte[2];		/**< 每个玩家分牌手牌张数 */
        public Byte[,] iUserCardSplit = new Byte[2, 10];	/**< 玩家分牌手牌 */

        public MSG_GR_R_2_WaitForShowCard()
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
            for (int i = 0; i < SysCard.Length; ++i)
                this.SysCard[i] = ReadByte();
            this.iSysCardCount = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            // Three discarded bytes: six bytes plus 28 cards plus three more bytes reach 37, and
            // these bring the position to 40 before the 64-bit limits.
            ReadByte();
            ReadByte();
            ReadByte();

            for (int i = 0; i < 2; ++i)
                this.iLimitNote[i] = ReadInt64();
            this.iBaseNote = ReadInt();
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            this.iUpGradePeople = ReadInt();
            this.iOutCardPeople = ReadInt();
            this.iFirstOutPeople = ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iTotalNote[i] = ReadInt64();
            for (int i = 0; i < 2; ++i)
                this.iThisGameNote[i] = ReadInt64();
            for (int i = 0; i < 2; ++i)
                this.iTotalGameNote[i] = ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iUserStation[i] = ReadInt();
            this.bSplit = ReadByte();
            this.iSplitStation = ReadByte();
            // Pad(4) after the split flag and split station bytes comes before the tag block.
            Pad(4);

            // The tag block matches the sequence read in MSG_GR_R_2_StatusBetOrHog: six bytes, two
            // filler bytes, ints, bSplit, then three filler bytes.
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
            tag.bSplit = ReadByte();
            ReadByte();
            ReadByte();
            ReadByte();

            for (int i = 0; i < 2; ++i)
                this.iUserCardCount[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCard[i, j] = ReadByte();
            // bBullCard holds three bytes, read between the hands and the split counts.
            for (int i = 0; i < bBullCard.Length; ++i)
                this.bBullCard[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                this.iUserCardCountSplit[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCardSplit[i, j] = ReadByte();
            // One discarded byte after the split hands, before iCardShape.
            ReadByte();

            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            Pad(4);
            this.bIsSuper = ReadInt();
            this.bPlayer = ReadInt();
            // A final int that is read and discarded; nothing after it is decoded.
            ReadInt();
        }
    }
}
