/*
 * Requests the game status (main ID 150, assistant 1) by sending one byte that says whether
 * watching is allowed.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_S_2_GetGameStatus : DataBase
    {
        public Byte bEnableWatch;					//是否允许旁观

        public MSG_GR_S_2_GetGameStatus()
        {
            header.bMainID = 150;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteByte(bEnableWatch);
        }
    }
}
