/*
 * Builds the mobile version request carrying a type int, under MAIN_MOBILE and assistant 4, the
 * same IDs that MSG_GP_R_Mobile_Get_VER sets.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_S_Mobile_Get_VER : DataBase
    {
        public int iType;

        public MSG_GP_S_Mobile_Get_VER()
        {
            header.bMainID = MAIN_ID.MAIN_MOBILE;
            header.bAssistantID = 4;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteInt(iType);
        }
    }
}
