/*
 * Builds the version request (MAIN_MOBILE, assistant 3), which carries one type int.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_S_GetVersion : DataBase
    {
        public int iType;

        public MSG_GP_S_GetVersion()
        {
            header.bMainID = MAIN_ID.MAIN_MOBILE;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteInt(iType);
        }

        /// <summary>
        /// Reads no body fields.
        /// </summary>
        override protected void UnPackBody()
        {

        }
    }
}
