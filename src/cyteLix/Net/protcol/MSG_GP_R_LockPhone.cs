/*
 * Decodes the phone lock reply (MAIN_PHONE, assistant 1) as three uints read in declaration order.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_LockPhone : DataBase
    {
        public uint dwUserID;                      //用户I D
        public uint dwCommanType;                  //COMMAN_OPEN(0x0001,//开锁),COMMAN_CLOSE(0x0002,//释放锁定)
        public uint dwCommanResult;                //操作结果，成功为空，失败的话有提示
        
        public MSG_GP_R_LockPhone()
        {
            header.bMainID = MAIN_ID.MAIN_PHONE;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        /// <summary>
        /// Reads exactly 12 bytes; any further body bytes are left unread.
        /// </summary>
        override protected void UnPackBody()
        {

                this.dwUserID = ReadUInt();
                this.dwCommanType = ReadUInt();
                this.dwCommanResult = ReadUInt();
        }
    }
}
