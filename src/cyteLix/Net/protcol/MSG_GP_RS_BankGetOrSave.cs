/*
 * Two account messages that serialize symmetrically: PackBody writes the fields and UnPackBody
 * reads them back in the same order and widths, so one class can both encode and decode its
 * message. Each constructor sets the header's main and assistant IDs that identify the message,
 * and leaves the handle code at 0.
 */
using System;

namespace cyteLix.Net.protcol
{
    //在用户游戏中存取款
    public class MSG_GP_RS_BankGetOrSave : DataBase
    {
        public Int32 operate_type;/**< 操作类型 0:取款,1:存款 */ 
        public Int32 user_id;/**< 用户ID */  
        public Int32 game_id;
        public string szMD5Pass;/**< MD5加密过的密码 */  
        public Int64 money;

        #region Protected

        /// <summary>
        /// The three ints come first, then the password as a fixed PASSWORD_LEN field, then Pad(8)
        /// before the 64-bit amount. UnPackBody repeats each step at the same point, so a change
        /// here must be made there too or every later field shifts.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt(operate_type);
            WriteInt(user_id);
            WriteInt(game_id);
            WriteString(szMD5Pass, NetConstDefine.PASSWORD_LEN);
            Pad(8);
            WriteInt64(money);
        }

        protected override void UnPackBody()
        {
            operate_type = ReadInt();
            user_id = ReadInt();
            game_id = ReadInt();
            szMD5Pass = ReadString(NetConstDefine.PASSWORD_LEN);
            Pad(8);
            money = ReadInt64();
        }
        #endregion

        #region Methods

        public MSG_GP_RS_BankGetOrSave()
        {
            // Main ID MAIN_ID.MAIN_MONEY together with assistant ID 23 identifies this message
            // type on the wire.
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 23;
            header.bHandleCode = 0;
        }

        #endregion
        #region Members
        #endregion
        #region Statics
        #endregion


    }
    //根据用户 ID 获取昵称
    public class MSG_GP_RS_GetNameByID : DataBase
    {
        public int user_id;/**< 用户ID */  
        public string nickname;/**< 返回昵称 */  
        public byte nType;/**< 返回类型 0：会员；1：代理；2：员工 */  
        public byte nUseful;/**< 返回状态0：可用；1：不可用 */   /// b[0]:账户状态，0:可用；1:不可用 b[1]:0:被选中的是玩家；1:被选中的是领导 b[2]:0:被选中领导可准回；1:被选中领导不可准回*/
        public byte ISCanBack;/**< 返回是否准回 0：可准回；1：不准回 */ 

        #region Protected

        /// <summary>
        /// The nickname takes a fixed 61-wide field whatever its actual length, followed by the
        /// three single status bytes. UnPackBody reads the same int, 61-wide string and three bytes
        /// in the same order.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt(user_id);
            WriteString(nickname, 61);
            WriteByte(nType);
            WriteByte(nUseful);
            WriteByte(ISCanBack);
        }

        protected override void UnPackBody()
        {
            user_id = ReadInt();
            nickname = ReadString(61);
            nType = ReadByte();
            nUseful = ReadByte();
            ISCanBack = ReadByte();
        }
        #endregion

        #region Methods

        public MSG_GP_RS_GetNameByID()
        {
            header.bMainID = 115;
            header.bAssistantID = 10;
            header.bHandleCode = 0;

        }

        #endregion
        #region Members
        #endregion
        #region Statics
        #endregion


    }
}
