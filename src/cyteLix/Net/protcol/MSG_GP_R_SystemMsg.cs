namespace cyteLix.Net.protcol
{
    /// <summary>
    /// System message push, with the main id given as a bare number.
    /// </summary>
    public class MSG_GP_R_SystemMsg : DataBase
    {
        public int iUserID;
        public int iGMID;                    //Ëá™Â∑±ÂèëÁöÑÊó∂ÂÄô‰∏∫‰ªçÂèëÂá∫‰ΩçÁΩÆÁöÑÁî®Êà∑Id
        public string msg;		            //ÊúÄÂ§ö256‰Ωç		

        public MSG_GP_R_SystemMsg()
        {
            header.bMainID = 107;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            this.iUserID = ReadInt();
            this.iGMID = ReadInt();
            // The message text is read with a fixed width of 256.
            this.msg = this.ReadString(256);

        }
    }
}
