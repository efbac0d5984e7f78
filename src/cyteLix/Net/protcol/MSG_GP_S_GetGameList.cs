/*
 * Requests the game kind list with no body fields, under MAIN_HALL_INFO and assistant 1, the same
 * IDs that MSG_GP_R_GameKindInfo sets.
 */
namespace cyteLix.Net.protcol
{
    class MSG_GP_S_GetGameList : DataBase
    {
        public MSG_GP_S_GetGameList()
        {
            header.bMainID = MAIN_ID.MAIN_HALL_INFO;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {

        }
    }
}
