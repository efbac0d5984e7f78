/*
 * Requests the game coin data with no body fields, under MAIN_MONEY and assistant 22, the same IDs
 * that MSG_GP_R_GetGameCoin sets.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_S_GetGameCoin : DataBase
    {
        public MSG_GP_S_GetGameCoin()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 22;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {

        }
    }
}
