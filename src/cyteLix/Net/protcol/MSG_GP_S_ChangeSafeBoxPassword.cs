namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Safe box password change. Each password is written in a fixed 50-byte slot.
    /// </summary>
    class MSG_GP_S_ChangeSafeBoxPassword : DataBase
    {
        public int dwUserID;                   //Áî®Êà∑ I D
        public string szMD5OldPass;             //b64 Âä†ÂØÜ MD5 ÂØÜÁ†Å
        public string szMD5NewPass;             //b64 Âä†ÂØÜ MD5 ÂØÜÁ†Å

        public MSG_GP_S_ChangeSafeBoxPassword()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 28;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteInt(this.dwUserID);
            WriteSting(this.szMD5OldPass, 50);
            WriteSting(this.szMD5NewPass, 50);
        }
    }
}
