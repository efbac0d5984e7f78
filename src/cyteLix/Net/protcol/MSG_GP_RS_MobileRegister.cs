/*
 * Defines the mobile registration message under MAIN_MOBILE with assistant ID 1 and handles it in
 * both directions. PackBody writes the user ID and six fixed-width text fields, and UnPackBody
 * reads the same fields back in the same order, so the two methods must change together.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_RS_MobileRegister : DataBase
    {
        public int iUserID;
        public string szName;
        public string szNickName;
        public string szMD5Pass;
        public string szPhoneNum;
        public string szPhoneCode;
        public string szIP;

        /// <summary>
        /// Only the IP and phone fields start as empty strings; the name, nickname and password
        /// stay null until a caller sets them before packing.
        /// </summary>
        public MSG_GP_RS_MobileRegister()
        {
            this.szIP = string.Empty;
            this.szPhoneNum = string.Empty;
            this.szPhoneCode = string.Empty;
            header.bMainID = MAIN_ID.MAIN_MOBILE;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteInt(this.iUserID);
            WriteString(this.szName, 21);
            WriteString(this.szNickName, 21);
            WriteString(this.szMD5Pass, NetConstDefine.PASSWORD_LEN);
            WriteString(this.szPhoneNum, 12);
            WriteString(this.szPhoneCode, 50);
            WriteString(this.szIP, 16);
            // A Pad(4) follows the last string when packing, while UnPackBody reads nothing after
            // szIP.
            Pad(4);
        }

        override protected void UnPackBody()
        {
            this.iUserID = ReadInt();
            this.szName = this.ReadString(21);
            this.szNickName = this.ReadString(21);
            this.szMD5Pass = this.ReadString(NetConstDefine.PASSWORD_LEN);
            this.szPhoneNum = this.ReadString(12);
            this.szPhoneCode = this.ReadString(50);
            this.szIP = this.ReadString(16);
        }
    }
}
