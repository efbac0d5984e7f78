/*
 * Builds the safe-box password change request (MAIN_MONEY, assistant 28). It holds the user ID
 * followed by the old and new password hashes, old first, each written with the PASSWORD_LEN
 * width.
 */
namespace cyteLix.Net.protcol
{
    class MSG_GP_S_ChangeSafeBoxPassword : DataBase
    {
        public int dwUserID;                   //用户 I D
        public string szMD5OldPass;             //b64 加密 MD5 密码
        public string szMD5NewPass;             //b64 加密 MD5 密码

        public MSG_GP_S_ChangeSafeBoxPassword()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 28;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteInt(this.dwUserID);
            WriteString(this.szMD5OldPass, NetConstDefine.PASSWORD_LEN);
            WriteString(this.szMD5NewPass, NetConstDefine.PASSWORD_LEN);
        }
    }
}
