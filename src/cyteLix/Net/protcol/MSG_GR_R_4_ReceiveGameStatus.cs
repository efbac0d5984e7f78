/*
 * Decodes a game-status reply. It reads four single-byte fields in declaration order, then a text
 * message through ReadString(1000). PackBody is empty, so only the decode side has a layout.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_4_ReceiveGameStatus : DataBase
    {
        public byte bGameStation;
        public byte bWatchOther;
        public byte bWaitTime;
        public byte bReserve;
        public string szMessage;

        public MSG_GR_R_4_ReceiveGameStatus()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bGameStation = base.ReadByte();
            this.bWatchOther = base.ReadByte();
            this.bWaitTime = base.ReadByte();
            this.bReserve = base.ReadByte();
            this.szMessage = base.ReadString(1000);
        }
    }
}
