/*
 * Builds the phone lock request (MAIN_PHONE, assistant 1). It writes two uints followed by three
 * fixed byte arrays, copied byte by byte.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_S_LockPhone : DataBase
    {
        public uint dwUserID;                      //用户I D
        public uint dwCommanType;                  //COMMAN_OPEN(0x0001,//开锁),COMMAN_CLOSE(0x0002,//释放锁定)
        public byte[] szMathineCode = new byte[64];//机器码
        public byte[] szMD5Pass = new byte[NetConstDefine.PASSWORD_LEN];    //MD5登录密码
        public byte[] szMobileNo = new byte[50];   //手机号
        
        public MSG_GP_S_LockPhone()
        {
            header.bMainID = MAIN_ID.MAIN_PHONE;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        /// <summary>
        /// Each loop bound is a literal or PASSWORD_LEN matching its array's initial size. If a
        /// shorter array is assigned to one of these fields, the indexing throws
        /// IndexOutOfRangeException. If a longer one is assigned, its extra bytes are not written.
        /// </summary>
        override protected void PackBody()
        {
            WriteUInt(dwUserID);
            WriteUInt(dwCommanType);
            for (int i = 0; i < 64; i++)
                WriteByte(szMathineCode[i]);
            for (int i = 0; i < NetConstDefine.PASSWORD_LEN; i++)
                WriteByte(szMD5Pass[i]);
            for (int i = 0; i < 50; i++)
                WriteByte(szMobileNo[i]);
        }
    }
}
