/*
 * Decodes the login result into user identity, power flags, balances and profile strings.
 * UnPackBody reads the fields in a fixed order, using a string width that matches each field. It
 * pads once before the 64-bit balances. It then jumps to a fixed offset to read the lock flag, so
 * that one field is found without depending on how the earlier ones were read.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_LogonResult : DataBase
    {
        public int dwUserID;
        public int dwGamePower;
        public int dwMasterPower;
        public int dwMobile;                       //0  没有手机币号，币号就是ID 号码,!0 ，不需要再次绑定，有手机号码，不是币号
        public int dwAccID;
        /// <summary>
        /// Both IPs arrive as raw 32-bit unsigned values, not as text.
        /// </summary>
        public uint dwLastLogonIP;            //上次登录IP
        public uint dwNowLogonIP;                   //本次登录IP
        public uint bLogoID;                        //用户 logo 编号
        public byte bBoy;                           //是不是男孩
        public string szName;                       //登录名
        public string TML_SN;						//机器特例
        public string szMD5Pass;
        public string nickName;
        public long i64Money;
        public long i64Bank;
        public long i64Ingot;
        public int iLotteries;
        public int dwFascination;
        public string szSignDescr;
        public string szRealName;
        public string szIDCardNo;//身份证号
        public string szMobileNo;//机号
        public int isLock;

        /// <summary>
        /// Leaves the header IDs unset.
        /// </summary>
        public MSG_GP_R_LogonResult()
        {
        }

        override protected void UnPackBody()
        {
            this.dwUserID = this.ReadInt();
            this.dwGamePower = this.ReadInt();
            this.dwMasterPower = this.ReadInt();
            this.dwMobile = this.ReadInt();
            this.dwAccID = this.ReadInt();
            this.dwLastLogonIP = this.ReadUInt();
            this.dwNowLogonIP = this.ReadUInt();
            this.bLogoID = this.ReadUInt();
            this.bBoy = this.ReadByte();
            this.szName = this.ReadString(61);

            this.TML_SN = this.ReadString(128);
            this.szMD5Pass = this.ReadString(NetConstDefine.PASSWORD_LEN);
            this.nickName = this.ReadString(32);
            // Padding after the 32-byte nickname comes before the three 64-bit amounts; removing
            // it shifts i64Money and everything after it.
            this.Pad(8);

            this.i64Money = this.ReadInt64();
            this.i64Bank = this.ReadInt64();
            this.i64Ingot = this.ReadInt64();
            this.iLotteries = this.ReadInt();
            this.dwFascination = this.ReadInt();
            this.szSignDescr = this.ReadString(128);
            this.szRealName = this.ReadString(20);
            this.szIDCardNo = this.ReadString(36);
            this.szMobileNo = this.ReadString(50);
            // SkipTo moves to the fixed offset 1188 before reading isLock, so any bytes between
            // the end of szMobileNo and that offset are passed over, and changing the string
            // widths above does not move isLock.
            this.SkipTo(1188);
            this.isLock = this.ReadInt();
        }
    }
}
