using System;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Table state between rounds. The field order here differs from the other state messages, so
    /// layouts can't be copied between them.
    /// </summary>
    public class MSG_GR_R_2_WaitForNext : DataBase
    {
        public Byte iVersion;				/**< Ê∏∏Êàè‰∏ªË¶ÅÁâàÊú¨Âè∑ */
        public Byte iVersion2;				/**< Ê∏∏ÊàèÊ¨°Ë¶ÅÁâàÊú¨Âè∑ */
        public int iRoomBasePoint;			/**< ÊàøÈó¥Â∫ïÂàÜ*/
        public int iRunPublish;				/**< Ë∑ëÂàÜ */
        public Byte iThinkTime;				/**< Ê∏∏ÊàèÊÄùËÄÉÊó∂Èó¥ */
        public Byte iBeginTime;				/**< Ê∏∏ÊàèÂºÄÂßãÊó∂Èó¥ */
        public Byte iAllCardCount;			/**< ‰∏ÄÂâØÁâåÁöÑÂº†Êï∞ */
        public Byte iCallScoreTime;				/**< ÂÄíËÆ°Êó∂Êó∂Èó¥ */
        public Byte iXiaZhuTime;				/**< ‰∏ãÊ≥®Êó∂Èó¥ */
        public int iUpGradePeople;			/**< Á∫™Èåº‰∫∫Áâ©‰ª£Âè∑ */
        public Byte iBeenPlayGame;			/**< ÂΩìÂâçÂ∑≤ÁªèËøõË°åÊ∏∏ÊàèÁöÑÊó∂Èó¥ */
        public int iCardShape;						//Áâå ÁöÑÂΩ¢Áä∂
        public Byte bGameType;				/**< Ê∏∏ÊàèÁ±ªÂûã 0-Êä¢Â∫ÑÁâå 1-Âõ∫ÂÆöÂ∫ÑÁâå*/
        public Byte iGameNoteSetType;		/**< Ê∏∏Êàè‰∏ãÊ≥®ÊñπÂºè 0-Âõ∫ÂÆö ‰∏ãÊ≥® 1-Áé©ÂÆ∂Ëá™Ë°åËÆæÁΩÆ‰∏ãÊ≥®*/
        public Byte bIsSuper;

        public MSG_GR_R_2_WaitForNext()
        {
        }

        override protected void UnPackBody()
        {
            this.iVersion = ReadByte();
            this.iVersion2 = ReadByte();
            this.iRoomBasePoint = ReadInt();
            this.iRunPublish = ReadInt();
            this.iThinkTime = ReadByte();
            this.iBeginTime = ReadByte();
            this.iAllCardCount = ReadByte();
            this.iCallScoreTime = ReadByte();
            this.iXiaZhuTime = ReadByte();
            this.iUpGradePeople = ReadInt();
            // iCardShape is read directly after this byte, with no padding.
            this.iBeenPlayGame = ReadByte();
            this.iCardShape = ReadInt();
            this.bGameType = ReadByte();
            this.iGameNoteSetType = ReadByte();
            this.bIsSuper = ReadByte();
        }
    }
}
