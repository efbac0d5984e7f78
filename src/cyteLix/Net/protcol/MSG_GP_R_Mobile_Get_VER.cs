/*
 * Decodes the mobile version reply (MAIN_MOBILE, assistant 4), which holds a type, a 20-byte
 * version string and a game power int.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_Mobile_Get_VER : DataBase
    {
        public int iType;
        public string szMobileVer;
        public int iGamePower;

        public MSG_GP_R_Mobile_Get_VER()
        {
            header.bMainID = MAIN_ID.MAIN_MOBILE;
            header.bAssistantID = 4;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            this.iType = ReadInt();
            this.szMobileVer = this.ReadString(20);
            // iGamePower follows the 20-byte string directly, with no Pad call between them.
            this.iGamePower = ReadInt();
        }
    }
}
