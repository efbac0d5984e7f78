/*
 * Decodes the game coin reply (MAIN_MONEY, assistant 22), which holds a game ID, a 30-byte name
 * and a 64-bit amount.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_GetGameCoin : DataBase
    {
        public int game_id;
        public string game_name;
        public long money;

        public MSG_GP_R_GetGameCoin()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 22;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            this.game_id = ReadInt();
            this.game_name= ReadString(30);
            // Pad(8) sits between the 30-byte name and the 64-bit money field.
            this.Pad(8);
            this.money = ReadInt64();
        }
    }
}
