/*
 * Requests one game's room list under MAIN_HALL_INFO and assistant 3 by sending the kind and name
 * IDs, which MSG_GP_R_RoomListInfo reads back first.
 */
namespace cyteLix.Net.protcol
{
    class MSG_GP_S_GetRoomStruct : DataBase
    {
        public uint uKindID;                //种类
        public uint uNameID;              //游戏

        public MSG_GP_S_GetRoomStruct()
        {
            header.bMainID = MAIN_ID.MAIN_HALL_INFO;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteUInt(uKindID);
            WriteUInt(uNameID);
        }
    }
}
