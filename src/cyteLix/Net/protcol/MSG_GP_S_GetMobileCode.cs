/*
 * Builds the SMS code request (main ID 117, assistant 1) from a 61-byte name, a 50-byte mobile
 * number, a 36-byte verification code and a type.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_S_GetMobileCode : DataBase
    {
        public string szName;
        public string szMobileNo;
        public string szVCode;
        public uint nType;
        
        public MSG_GP_S_GetMobileCode()
        {
            header.bMainID = 117;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            this.WriteString(this.szName, 61);
            this.WriteString(this.szMobileNo, 50);
            this.WriteString(this.szVCode, 36);
            // Padding after the three strings comes before the uint type.
            Pad(4);
            this.WriteUInt(this.nType);
        }
    }
}
