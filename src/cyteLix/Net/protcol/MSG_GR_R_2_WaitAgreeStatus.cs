using System;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Table state while waiting for players to agree. Fields are read back to back, with no
    /// padding calls.
    /// </summary>
    public class MSG_GR_R_2_WaitAgreeStatus : DataBase
    {
        public Byte iVersion;               /**< Ê∏∏Êàè‰∏ªË¶ÅÁâàÊú¨Âè∑ */
        public Byte iVersion2;				/**< Ê∏∏ÊàèÊ¨°Ë¶ÅÁâàÊú¨Âè∑ */
        public Byte iThinkTime;				/**< Ê∏∏ÊàèÊÄùËÄÉÊó∂Èó¥ */
        public Byte iBeginTime;				/**< Ê∏∏ÊàèÂºÄÂßãÊó∂Èó¥ */
        public Byte iCallScoreTime;         /**< ÂÄíËÆ°Êó∂Êó∂Èó¥ */
        public Byte iXiaZhuTime;            /**< ‰∏ãÊ≥®Êó∂Èó¥ */
        public Byte iAllCardCount;          /**< ‰∏ÄÂâØÁâåÁöÑÂº†Êï∞ */
        public int iRoomBasePoint;			/**< ÊàøÈó¥Â∫ïÂàÜ*/
        public int iRunPublish;				/**< Ë∑ëÂàÜ */
        public long[] iLimitNote = new long[2];			/**< ÊàøÈó¥‰∏ãÊ≥®ÈôêÂà∂*/
        public int iBaseNote;				/**< Â∫ïÊ≥®*/
        public int iCardShape;				//Áâå ÁöÑÂΩ¢Áä∂   ÊôÆÈÄöÊàøÈó¥‰∏çÂà§Êñ≠ËØ•Â≠óÊÆµ
        public Byte bGameType;				/**< Ê∏∏ÊàèÁ±ªÂûã 0-Êä¢Â∫ÑÁâå 1-Âõ∫ÂÆöÂ∫ÑÁâå*/
        public Byte iGameNoteSetType;		/**< Ê∏∏Êàè‰∏ãÊ≥®ÊñπÂºè 0-Âõ∫ÂÆö ‰∏ãÊ≥® 1-Áé©ÂÆ∂Ëá™Ë°åËÆæÁΩÆ‰∏ãÊ≥®*/
        public Byte bIsSuper;               /**< ‰∏ãÊ≥® 1-Ë∂ÖÁ∫ßÊàøÈó¥*/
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
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            for (int i = 0; i < 2; ++i)
                this.iLimitNote[i] = ReadInt64();
            this.iBaseNote = ReadInt();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            this.bIsSuper = ReadByte();
            // The single 64-bit limit comes last, after the three type bytes.
            this.i64LimitNote = ReadInt64();
        }
    }
}
