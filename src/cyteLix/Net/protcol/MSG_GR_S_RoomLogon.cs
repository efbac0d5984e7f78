/*
 * Builds four room messages, logon, sit, stand and a seat query, each tagged in its constructor by
 * main and assistant ID. The logon and sit bodies write fixed-width string fields. The seat query
 * writes an empty body, and the stand message adds no PackBody of its own.
 */
using System;
using System.Text;
namespace cyteLix.Net.protcol
{
    public class MSG_GR_S_GetSeat : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
        }


        #endregion


        #region Methods
        public MSG_GR_S_GetSeat()
        {
            header.bMainID = 102;
            header.bAssistantID = 17;
            header.bHandleCode = 0;
        }

        #endregion
        #region Members
        #endregion
        #region Statics
        #endregion
    }


    public class MSG_GR_S_RoomLogon : DataBase
    {
        public uint uNameID;
        public Int32 dwUserID;
        public uint uRoomVer;
        public int uGameVer;
        public string szMD5Pass;
        public string SN;
        #region Protected
        /// <summary>
        /// Writes the name id and the room version as uints, the user id and the game version as
        /// ints, the password into a PASSWORD_LEN field and SN into a 128-wide field. Pad(4) ends
        /// the body.
        /// </summary>
        protected override void PackBody()
        {
            WriteUInt(uNameID);

            WriteInt(dwUserID);

            WriteUInt(uRoomVer);

            WriteInt(uGameVer);

            WriteString(szMD5Pass, NetConstDefine.PASSWORD_LEN);

            WriteString(SN, 128);

            Pad(4);
        }
        #endregion

        #region Methods
        public MSG_GR_S_RoomLogon()
        {
            header.bMainID = 100;
            header.bAssistantID = 6;
            header.bHandleCode = 0;

        }
        #endregion


        #region Statics
        #endregion
    }

    public class MSG_GR_S_UserSit : DataBase
    {

        #region Protected
        protected override void PackBody()
        {
            WriteByte(bDeskIndex);
            WriteByte(bDeskStation);
            // The 61 password bytes are decoded with Encoding.Default and written back through
            // WriteString with width 61. The array length and the field width should both stay at
            // 61.
            WriteString(System.Text.Encoding.Default.GetString(zPassword), 61);
        }

        #endregion
        #region Methods
        public MSG_GR_S_UserSit()
        {
            header.bMainID = 102;
            header.bAssistantID = 2;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public byte bDeskIndex;
        public byte bDeskStation;
        public byte[] zPassword = new byte[61];
        #endregion

    }

    public class MSG_GR_S_UserStand : DataBase
    {
        #region Protected
        #endregion
        #region Methods
        /// <summary>
        /// Declares no PackBody, so the body is whatever DataBase produces by default. Main ID 102
        /// is shared with GetSeat and UserSit, and the assistant IDs 17, 2 and 1 tell the three
        /// apart.
        /// </summary>
        public MSG_GR_S_UserStand()
        {
            header.bMainID = 102;
            header.bAssistantID = 1;
            header.bHandleCode = 0;

        }
        #endregion
        #region Members
        #endregion
    }

}
