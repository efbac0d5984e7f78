namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Game status reply: four status bytes followed by a 1000-byte message.
    /// </summary>
    public class MSG_GR_R_2_ReceiveGameStatus : DataBase
    {
        public byte bGameStation;					//Ê∏∏ÊàèÁä∂ÊÄÅ
        public byte bWatchOther;					//ÊóÅËßÇÊ†áÂøó
        public byte bWaitTime;						//ÂáÜÂ§áÊ∏∏ÊàèÊó∂ÈÑÇ
        public byte bReserve;						//È¢ÑÁïôÂ≠óÊÆµ
        public string szMessage;						//1000‰ΩçÁöÑÊèêÁ§∫‰ø°ÊÅØ

        public MSG_GR_R_2_ReceiveGameStatus()
        {
        }

        override protected void PackBody()
        {

        }

        override protected void UnPackBody()
        {
            this.bGameStation = ReadByte();
            this.bWatchOther = ReadByte();
            this.bWaitTime = ReadByte();
            this.bReserve = ReadByte();
            this.szMessage = this.ReadString(1000);
        }
    }
}
