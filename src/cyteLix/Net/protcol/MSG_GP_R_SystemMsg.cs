/*
 * Decodes a system message (main ID 107, assistant 3) made of a user ID, a GM ID and a 256-byte
 * text.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_SystemMsg : DataBase
    {
        public int iUserID;
        public int iGMID;                    //自己发的时候为仍发出位置的用户Id
        public string msg;		            //最多256位		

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
            // The text is read at its full 256-byte width.
            this.msg = this.ReadString(256);

        }
    }
}
