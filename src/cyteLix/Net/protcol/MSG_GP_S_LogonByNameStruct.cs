namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Login by name. Field widths must match the server struct exactly.
    /// </summary>
    class MSG_GP_S_LogonByNameStruct : DataBase
    {
        public uint uRoomVer;
        public string szName;			            //ÊïôÂÆ§ÁôªÂΩïÂêç
        public string TML_SN;						// Êú∫Âô®Áâπ‰æãÂè∑Á†Å
        public string szMD5Pass;			        //b64 Âä†ÂØÜÁöÑ MD5 ÂØÜÁ†Å
        public string szMathineCode;	            //‰∏ìÊú∫Á†Å
        public string szCPUID;		                //CPU ÁºñÂè∑
        public string szHardID;			            //Á°¨‰ª∂ÁºñÂè∑
        public string szIDcardNo;                   //Ë∫´‰ªΩËØÅÂè∑
        public string szMobileVCode;                //Áü≠‰ø°È™åËØÅÁ†Å
        public int gsqPs;                           //ÂÜÖËÅîÊôÆÈÄöÁî®Êà∑ÁôªÈôÜ‰ΩøÁî®
        public int iUserID;                         //ÁÆÄÊòìÁôªÈôÜÊñπÂºèÁî®ÁöÑ

        public MSG_GP_S_LogonByNameStruct()
        {
            header.bMainID = 100;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            this.WriteUInt(uRoomVer);
            this.WriteSting(szName, 64);
            this.WriteSting(TML_SN, 128);
            // The password slot is PASSWORD_LEN plus 2 wide, unlike the other messages that use
            // PASSWORD_LEN.
            this.WriteSting(szMD5Pass, NetConstDefine.PASSWORD_LEN + 2);
            this.WriteSting(szMathineCode, 64);
            this.WriteSting(szCPUID, 24);
            this.WriteSting(szHardID, 24);
            this.WriteSting(szIDcardNo, 64);
            this.WriteSting(szMobileVCode, 8);
            // Padding after the 8-byte code, before the two ints.
            Pad(4);
            this.WriteInt(this.gsqPs);
            this.WriteInt(this.iUserID);
        }
    }
}
