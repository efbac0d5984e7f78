/*
 * Decodes a game status reply made of four status bytes followed by a 1000-byte message string.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_2_ReceiveGameStatus : DataBase
    {
        public byte bGameStation;					//游戏状态
        public byte bWatchOther;					//旁观标志
        public byte bWaitTime;						//准备游戏时鄂
        public byte bReserve;						//预留字段
        public string szMessage;						//1000位的提示信息

        /// <summary>
        /// No header IDs are set, and PackBody writes nothing.
        /// </summary>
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
            // The four bytes before the string are read one after another, with no padding.
            this.szMessage = this.ReadString(1000);
        }
    }
}
