/*
 * Builds the login-by-name request (main ID 100, assistant 1). PackBody writes the room version,
 * eight fixed-width strings and two ints in a fixed order, with one Pad call before the ints.
 */
namespace cyteLix.Net.protcol
{
    class MSG_GP_S_LogonByNameStruct : DataBase
    {
        public uint uRoomVer;
        public string szName;			            //教室登录名
        public string TML_SN;						// 机器特例号码
        public string szMD5Pass;			        //b64 加密的 MD5 密码
        public string szMathineCode;	            //专机码
        public string szCPUID;		                //CPU 编号
        public string szHardID;			            //硬件编号
        public string szIDcardNo;                   //身份证号
        public string szMobileVCode;                //短信验证码
        public int gsqPs;                           //内联普通用户登陆使用
        public int iUserID;                         //简易登陆方式用的

        public MSG_GP_S_LogonByNameStruct()
        {
            header.bMainID = 100;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            this.WriteUInt(uRoomVer);
            this.WriteString(szName, 64);
            this.WriteString(TML_SN, 128);
            // The password field is two bytes wider than PASSWORD_LEN, unlike the other messages
            // here, which write password hashes at exactly PASSWORD_LEN.
            this.WriteString(szMD5Pass, NetConstDefine.PASSWORD_LEN + 2);
            this.WriteString(szMathineCode, 64);
            this.WriteString(szCPUID, 24);
            this.WriteString(szHardID, 24);
            this.WriteString(szIDcardNo, 64);
            this.WriteString(szMobileVCode, 8);
            // Padding after the 8-byte SMS code comes before gsqPs and iUserID.
            Pad(4);
            this.WriteInt(this.gsqPs);
            this.WriteInt(this.iUserID);
        }
    }
}
