using System;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Table state while cards are shown. It is the largest two-seat layout.
    /// </summary>
    public class MSG_GR_R_2_WaitForShowCard : DataBase
    {
        public Byte iVersion;                   //Ê∏∏Êàè‰∏ªË¶ÅÁâàÊú¨Âè∑ 
        public Byte iVersion2;                  //Ê∏∏ÊàèÊ¨°Ë¶ÅÁâàÊú¨Âè∑ 
        public Byte iThinkTime;                 //Ê∏∏ÊàèÊÄùËÄÉÊó∂Èó¥ 
        public Byte iBeginTime;                 //Ê∏∏ÊàèÂºÄÂßãÊó∂Èó¥ 
        public Byte iAllCardCount;			/**< ‰∏ÄÂâØÁâåÁöÑÂº†Êï∞ */
        public Byte iBeenPlayGame;			/**< ÂΩìÂâçÂ∑≤ÁªèËøõË°åÊ∏∏ÊàèÁöÑÊó∂Èó¥ */
        public Byte[] SysCard = new Byte[28];               //ÂêàÂπ∂ÂêéÁöÑÊâÄÊúâ‰ø°ÊÅØ ÊúÄÂ§ß28
        public Byte iSysCardCount;			    /**< Ê∏∏ÊàèÂ∫ïÁâåÂº†Êï∞ */
        public Byte iCallScoreTime;                  //‰∏ãÊ≥®ÊÄùËÄÉÊó∂Èó¥ 
        public Byte iXiaZhuTime;                     //ÂèëÁâåÊÄùËÄÉÊó∂Èó¥ 
        public long[] iLimitNote = new long[2];			/**< ÊàøÈó¥‰∏ãÊ≥®ÈôêÂà∂*/
        public int iBaseNote;				/**< Â∫ïÊ≥®*/
        public int iRoomBasePoint;			/**< ÊàøÈó¥Â∫ïÂàÜ*/
        public int iRunPublish;				/**< Ë∑ëÂàÜ */
        public int iUpGradePeople;				    //‰∏ªÂùê 
        public int iOutCardPeople;					//‰∏ãÊ≥®‰∫∫ 
        public int iFirstOutPeople;					//Á¨¨‰∏Ä‰∏™‰∏ãÊ≥®‰∫∫
        public long[] iTotalNote = new long[2];			/**< Â§ßÂ∞èÁõ≤‰∏ãÊ≥®ÊÄªÈáè*/
        public long[] iThisGameNote = new long[2];		/**< Â§ßÂ∞èÁõ≤‰∏ãÊ≥®ÊÄªÈáè*/
        public int[] iTotalGameNote = new int[2];			/**< ÊâÄÊúâ‰∏ãÊ≥®‰∫∫ÊÄªÊ≥®Êï∞ */
        public int[] iUserStation = new int[2];			    /**< Ê∏∏ÊàèÁé©ÂÆ∂Áé©ÂÆ∂Êã•ÊúâÁöÑÁâåÂ∫ßÂè∑Á†Å */
        public Byte bSplit;				                //ÊòØÂê¶ÂàÜÁâå
        public Byte iSplitStation;				            //ÂàÜÁâåÁé©ÂÆ∂
        public int iCardShape;						//Áâå ÁöÑÂΩ¢Áä∂
        public Byte bGameType;				/**< Ê∏∏ÊàèÁ±ªÂûã 0-Êä¢Â∫ÑÁâå 1-Âõ∫ÂÆöÂ∫ÑÁâå*/
        public Byte iGameNoteSetType;		/**< Ê∏∏Êàè‰∏ãÊ≥®ÊñπÂºè 0-Âõ∫ÂÆö ‰∏ãÊ≥® 1-Áé©ÂÆ∂Ëá™Ë°åËÆæÁΩÆ‰∏ãÊ≥®*/
        public int bIsSuper;						    //ÊòØÂê¶Ë∂ÖÁ∫ßÊàøÈó¥
        public int bPlayer;							//ÊòØÂê¶Áé©ÂÆ∂×Ö½Úº‰Üú÷µ

        public tagUserResult_NiuNiu2 tag = new tagUserResult_NiuNiu2();
        public Byte[] iUserCardCount = new Byte[2];		/**< ÊØè‰∏™Áé©ÂÆ∂ÁöÑÊâãÁâåÂº†Êï∞ */
        public Byte[,] iUserCard = new Byte[2, 10];	/**< Áé©ÂÆ∂ÊâãÁâå */
        public Byte[] bBullCard = new Byte[3];			////ÊëÜÊîæ‰ΩçÁΩÆ ÂÆûÈôÖÁöÑÊï∞ÊçÆ
        public Byte[] iUserCardCountSplit = new Byte[2];		/**< ÊØè‰∏™Áé©ÂÆ∂ÂàÜÁâåÊâãÁâåÂº†Êï∞ */
        public Byte[,] iUserCardSplit = new Byte[2, 10];	/**< Áé©ÂÆ∂ÂàÜÁâåÊâãÁâå */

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
            // All 28 system card bytes are read whatever iSysCardCount says.
            for (int i = 0; i < SysCard.Length; ++i)
                this.SysCard[i] = ReadByte();
            this.iSysCardCount = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            // Three discarded bytes bring the reader to the 64-bit limits.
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
            // Padding between the split fields and the result block.
            Pad(4);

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
            // Three bytes for the card arrangement, read between the hands and the split hands.
            for (int i = 0; i < bBullCard.Length; ++i)
                this.bBullCard[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                this.iUserCardCountSplit[i] = ReadByte();
            for (int i = 0; i < 2; ++i)
                for (int j = 0; j < 10; ++j)
                    this.iUserCardSplit[i, j] = ReadByte();
            // A discarded byte before the card shape int.
            ReadByte();

            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            Pad(4);
            this.bIsSuper = ReadInt();
            this.bPlayer = ReadInt();
            // A final discarded int so the whole message body is consumed.
            ReadInt();
        }
    }
}
