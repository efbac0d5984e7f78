using System;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Table state during betting for a two-player round. Every array here has 2 entries, one per
    /// seat.
    /// </summary>
    public class MSG_GR_R_2_StatusBetOrHog : DataBase
    {
        public Byte iVersion;				/**< Ê∏∏Êàè‰∏ªË¶ÅÁâàÊú¨Âè∑ */
        public Byte iVersion2;				/**< Ê∏∏ÊàèÊ¨°Ë¶ÅÁâàÊú¨Âè∑ */
        public Byte iThinkTime;				/**< Ê∏∏ÊàèÊÄùËÄÉÊó∂Èó¥ */
        public Byte iBeginTime;				/**< Ê∏∏ÊàèÂºÄÂßãÊó∂Èó¥ */
        public Byte iAllCardCount;			/**< ‰∏ÄÂâØÁâåÁöÑÂº†Êï∞ */
        public Byte iBeenPlayGame;			/**< ÂΩìÂâçÂ∑≤ÁªèËøõË°åÊ∏∏ÊàèÁöÑÊó∂Èó¥ */
        public Byte iCallScoreTime;				/**< Âè´Âú∞‰∏ªÊó∂Èó¥ */
        public Byte iXiaZhuTime;				/**< ‰∏ãÊ≥®Êó∂Èó¥ */
        public Byte iSysCardCount;			     /**< Ê∏∏ÊàèÂ∫ïÁâåÂº†Êï∞ */
        public Byte[] iUserCardCount = new Byte[2];		/**< ÊØè‰∏™Áé©ÂÆ∂ÁöÑÊâãÁâåÂº†Êï∞ */
        public Byte[,] iUserCard = new Byte[2, 10];	/**< Áé©ÂÆ∂ÊâãÁâå */
        public Byte[] iUserCardCountSplit = new Byte[2];		/**< ÊØè‰∏™Áé©ÂÆ∂ÂàÜÁâåÊâãÁâåÂº†Êï∞ */
        public Byte[,] iUserCardSplit = new Byte[2, 10];	/**< Áé©ÂÆ∂ÂàÜÁâåÊâãÁâå */
        public Byte iGameFlag;
        public int iUpGradePeople;			/**< Á∫™Èåº‰∫∫Áâ©‰ª£Âè∑ */
        public int iRoomBasePoint;			/**< ÊàøÈó¥Â∫ïÂàÜ*/
        public int iRunPublish;				/**< Ë∑ëÂàÜ */
        public long[] iLimitNote = new long[2];			/**< ÊàøÈó¥‰∏ãÊ≥®ÈôêÂà∂*/
        public int iBaseNote;				/**< Â∫ïÊ≥®*/
        public long[] iTotalNote = new long[2];			/**< Â§ßÂ∞èÁõ≤‰∏ãÊ≥®ÊÄªÈáè*/
        public int iCardShape;						//Áâå ÁöÑÂΩ¢Áä∂
        public Byte bGameType;				/**< Ê∏∏ÊàèÁ±ªÂûã 0-Êä¢Â∫ÑÁâå 1-Âõ∫ÂÆöÂ∫ÑÁâå*/
        public Byte iGameNoteSetType;		/**< Ê∏∏Êàè‰∏ãÊ≥®ÊñπÂºè 0-Âõ∫ÂÆö ‰∏ãÊ≥® 1-Áé©ÂÆ∂Ëá™Ë°åËÆæÁΩÆ‰∏ãÊ≥®*/
        public int bIsSuper;							//ÊòØÂê¶Ë∂ÖÁ∫ßÊàøÈó¥
        public int bPlayer;							//ÊòØÂê¶Áé©ÂÆ∂×Ö½Úº‰Üú÷µ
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

            for (int i = 0; i < 2; ++i)
                this.iUserCardCount[i] = ReadByte();
            // Hands are read seat by seat, 10 bytes each, for 20 bytes in total. The split hands
            // follow the same layout.
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCard[i, j] = ReadByte();

            for (int i = 0; i < 2; ++i)
                this.iUserCardCountSplit[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCardSplit[i, j] = ReadByte();

            this.iGameFlag = ReadByte();
            // Discarded bytes act as padding. Each ReadByte or ReadInt with no target keeps the
            // later fields at their server offsets.
            ReadByte();
            ReadByte();

            // The embedded result block has the same layout as the one read in
            // MSG_GR_R_2_WaitForShowCard.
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

            this.iUpGradePeople = ReadInt();
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            // An unused int before the 64-bit limits, so they are read from the next offset.
            ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iLimitNote[i] = ReadInt64();
            this.iBaseNote = ReadInt();
            // Another discarded int before the 64-bit totals.
            ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iTotalNote[i] = ReadInt64();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            ReadByte();
            ReadByte();
            this.bIsSuper = ReadInt();
            this.bPlayer = ReadInt();
        }
    }

    /// <summary>
    /// Per-round betting state shared by two table state messages. The arrays assume two seats.
    /// </summary>
    public class tagUserResult_NiuNiu2
    {
        public byte bCountNotePeople;		//ÂÄíËÆ°Êó∂‰∏ãÊ≥®‰∫∫Êï∞
        public byte bAddTime;				//Áî®Êù•Ê†áËÆ∞‰∫Æ‰∫ÆÔºåÊòØÂê¶Â∑≤ÁªèËß¶ÂèëÂÄíËÆ°Êó∂Âä†‰∫Ü
        public byte iNowBigNoteStyle;		//ÂΩìÂâçÊúÄÂ§ß‰∏ãÊ≥®ÊñπÂºè
        public byte iNowBigPeople;			//ÂΩìÂâçÊúÄÂ§ß‰∏ãÊ≥®‰∫∫ÁöÑ‰ΩçÁΩÆËôöÊãüÂÄº
        public byte iOutPeople;				//‰∏ãÊ≥®‰∫∫
        public byte iSplitStation;			//ÂàÜÁâåÁé©ÂÆ∂
        public int iNowBigNote;				//ÂΩìÂâçÊúÄÂ§ß‰∏ãÊ≥®ÈáëÈ¢ù
        public int iTotalNote;				//Ê∏∏ÊàèÊÄªÁöÑ‰∏ãÊ≥®ÈáëÈ¢ù

        public int[] iUserStation = new int[2];		//Ê∏∏ÊàèÁé©ÂÆ∂Áé©ÂÆ∂Êã•ÊúâÁöÑÁâåÂ∫ßÂè∑Á†Å
        public int iFirstOutPeople;			//Á¨¨‰∏Ä‰∏™‰∏ãÊ≥®‰∫∫

        public int[] iUserNote = new int[2];			//Áé©ÂÆ∂‰∏ãÁöÑÊ≥®
        public byte bSplit;				    //ÊòØÂê¶ÂàÜÁâå
    }
}
