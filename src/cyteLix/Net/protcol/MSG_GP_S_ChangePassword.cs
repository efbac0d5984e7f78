/*
 * Builds the password change request (main ID 115, assistant 3). It holds the user ID, a 24-byte
 * hardware ID, and the old and new password hashes in 80-byte fields.
 */
namespace cyteLix.Net.protcol
{
    class MSG_GP_S_ChangePassword : DataBase
    {
        public int dwUserID;		                //用户 I D
        public string szHardID;			            //硬件 I D
        public string szMD5OldPass;                 //MD5 密码
        public string szMD5NewPass;                 //MD5 密码

        public MSG_GP_S_ChangePassword()
        {
            header.bMainID = 115;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        /// <summary>
        /// The old password is written before the new one; swapping these two writes would swap the
        /// two fields in the message.
        /// </summary>
        override protected void PackBody()
        {
            WriteInt(this.dwUserID);
            WriteString(this.szHardID, 24);
            WriteString(this.szMD5OldPass, 80);
            WriteString(this.szMD5NewPass, 80);
        }
    }
}
