/*
 * Decodes a player refresh: the user ID, three 64-bit amounts, four count bytes, then the
 * auto-send block into strAutoSendMoney. Pad calls sit between fields of different sizes. PackBody
 * is empty, so only the decode side is defined here.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_TB_RefreshUserInfo : DataBase
    {
        public int dwUserID;
        public long dwPoint;
        public long dwMoney;
        public long dwSend;
        public byte bWinCount;
        public byte bLostCount;
        public byte bMidCount;
        public byte bCutCount;
        public RECEIVEMONEY strAutoSendMoney = new RECEIVEMONEY();
        public MSG_GR_R_TB_RefreshUserInfo()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            dwUserID = ReadInt();
            Pad(8);
            dwPoint = this.ReadInt64();
            dwMoney = this.ReadInt64();
            dwSend = this.ReadInt64();
            bWinCount = ReadByte();
            bLostCount = ReadByte();
            bMidCount = ReadByte();
            bCutCount = ReadByte();
            // The Pad(8) calls around bISOpen come before 64-bit reads. The order of reads and Pad
            // calls has to follow the sender's layout exactly, or every later field shifts.
            Pad(8);
            //自动续费信息
            strAutoSendMoney.bISOpen = ReadByte();
            Pad(8);
            strAutoSendMoney.i64Money = ReadInt64();
            strAutoSendMoney.i64MinMoney = ReadInt64();
            strAutoSendMoney.iCount = ReadInt();
            strAutoSendMoney.iTotal = ReadInt();
            strAutoSendMoney.iTime = ReadInt();
            strAutoSendMoney.iResultCode = ReadInt();
            strAutoSendMoney.iLessPoint = ReadInt();
        }
    }
}
