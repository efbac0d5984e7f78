/*
 * Decodes room logon results and user traffic. Each class overrides UnPackBody to read its fields
 * in wire order, and three of them read the same user record into UserInfoStruct.
 * MSG_GR_R_LogonResult reads room permissions and point limits before that record,
 * MSG_GR_R_UserCome reads a single record, and MSG_GR_R_UserInfo reads as many fixed-size records
 * as the payload holds. The record-reading sequence is repeated in all three, so a layout change
 * must be made in each. MSG_GR_R_UserSitOrStand is the only class here with a PackBody that writes
 * anything, and it mirrors its own reads.
 */
using System;
using System.Collections.Generic;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_LogonResult : DataBase
    {
        public int dwGamePower;//游戏权限
        public int dwMasterPower;//管理权限
        public int dwRoomRule; //房间规则
        public uint uLessPoint;//最少积分
        public uint uMaxPoint;//最多积分
        /// <summary>
        /// Created together with the message. UnPackBody assigns its fields in place rather than
        /// creating a new object.
        /// </summary>
        public UserInfoStruct userInfo = new UserInfoStruct();
        public RECEIVEMONEY strRecMoney = new RECEIVEMONEY();
        public MATCHBASEINFO match = new MATCHBASEINFO();
        #region Protected

        /// <summary>
        /// Reads three ints, two uints and Pad(8), then the user record from dwUserID to nickName
        /// in declaration order. The two names and the nickname are fixed 61-wide strings, and
        /// bLogoID is read as a uint.
        /// </summary>
        protected override void UnPackBody()
        {
            dwGamePower = ReadInt();
            dwMasterPower = ReadInt();
            dwRoomRule = ReadInt();
            uLessPoint = ReadUInt();
            uMaxPoint = ReadUInt();
            Pad(8);
            userInfo.dwUserID = ReadInt();
            userInfo.dwExperience = ReadInt();
            userInfo.dwAccID = ReadInt();
            userInfo.dwPoint = ReadInt();
            userInfo.i64Money = ReadInt64();
            userInfo.i64Bank = ReadInt64();
            userInfo.i64Ingot = ReadInt64();
            userInfo.uWinCount = ReadUInt();
            userInfo.uLostCount = ReadUInt();
            userInfo.uCutCount = ReadUInt();
            userInfo.uMidCount = ReadUInt();
            userInfo.szName = ReadString(61);
            userInfo.szClassName = ReadString(61);
            userInfo.bLogoID = ReadUInt();
            userInfo.bDeskNO = ReadByte();
            userInfo.bDeskStation = ReadByte();
            userInfo.bUserState = ReadByte();
            userInfo.bMember = ReadByte();
            userInfo.bGameMaster = ReadByte();
            userInfo.dwUserIP = ReadUInt();      
            userInfo.bBoy = ReadByte();
            userInfo.nickName = ReadString(61);

        }
        #endregion
        #region Methods
        public MSG_GR_R_LogonResult()
        {
            header.bMainID = 100;
            header.bAssistantID = 2;
            header.bHandleCode = 0;

        }

        #endregion
        #region Members
        #endregion
        #region Statics
        #endregion
    }
    /// <summary>
    /// A plain data holder. No code in this file reads or writes it.
    /// </summary>
    public class MATCHBASEINFO
    {
        public int	   nReportCounts;						// “报名”记录总数[该游戏配置201个]
        public int	   nMatchActors;						// 参赛上限人数配置
        public int	   nScoreDiff;					            //比赛的最高分与比赛最低分
        public int     nPeopleLimit;					        //多少人推出游戏
        public byte    ISBegin;							    // 表示比赛是否开始
        public byte    ISMatchEnd;						        //比赛己结束[只需1个比赛进程实现即可]
        public byte[]  szMatchDesp = new byte[200];
    };
    public class RECEIVEMONEY
    {
        public byte bISOpen;
        public System.Int64 i64Money;		//领取金额
        public System.Int64 i64MinMoney;		//最低领取限额
        public Int32 iCount;					//领取次数
        public Int32 iTotal;					//总领取数
        public Int32 iTime;					//时间
        public Int32 iResultCode;
        public Int32 iLessPoint;
    };
    /// <summary>
    /// Holds one user's record. The readers in this file assign the fields from dwUserID through
    /// nickName in declaration order, so the order of that prefix reflects the wire order those
    /// readers expect.
    /// </summary>
    public class UserInfoStruct
    {
        public Int32 dwUserID;								/**< 用户的 I D */
        public Int32 dwExperience;			  				/**< 经验值 */
        public Int32 dwAccID;								/**< 用户 Acc*/
        public Int32 dwPoint;				            	/**< 用户积分 */
        public Int64 i64Money;			            		/**< 用户游戏币 */
        public Int64 i64Bank;							    /**< 银行游戏币 */
        public Int64 i64Ingot;								/**< 元宝 */
        public uint    uWinCount;								/**< 胜利局数 */
        public uint    uLostCount;								/**< 输的局数 */
        public uint    uCutCount;								/**< 用户掉线数 */
        public uint    uMidCount;								/**< 和局数 */
        public string szName;
        public string szClassName;							/**< 用户自己的昵称 */
        public uint bLogoID;								/**< 用户的标志 */
        public byte bDeskNO;								/**< 用户的位置 */
        public byte bDeskStation;							/**< 用户的位置 */
        public byte bUserState;							/**< 用户的状态 */

        public byte bMember;							/**< 会员级别 */
        public byte bGameMaster;	/**< 管理员级别 */
        public uint dwUserIP;							/**< 用户 IP */
        public byte bBoy;								/**< 0女  1男 */
        public string nickName; 						/**<用户在聊天室的昵称*/
        public uint uDeskBasePoint;
        public Int32 dwFascination;
        public Int32 iVipTime;							/**< 会员时间 */
        public Int32 iDoublePointTime;				/**< 双倍积分时间 */
        public Int32 iProtectTime;					/**< 穿牌保护时间 */
        public Int32 isVirtual;						/**< 是否机器 */

        public byte[] szOccupation = new byte[61];                        /**< 职业 */
        public byte[] szPhoneNum = new byte[61];                        /**< 手机号码 */
        
        public byte[] szProvince = new byte[61];                        /**< 省 */
        public byte[] szCity = new byte[61];                /**< 市 */
        public byte[] szZone = new byte[61];                /**< 地区 */
        public byte[] szSignDescr = new byte[128];                       /**<签名 */
        public uint dwTax;							/**< 玩家当局游戏所交的税收(房间类型为3时客户端计算GameFinish用) */
        public byte bHaveVideo;						/**<是否正在看别人玩牌*/
        public Int32  userType;							/**<0:百人级:1百人级房间; 2:5人级房间; 3：8人级房间; 4: 新斗地主*/
        public uint userInfoEx1;						/**<扩展位图：
                                                          0000 0001：（1）在线亲友模式中用户是否可以邀请进入游戏；*/
        public uint userInfoEx2;						/**<扩展位图：
                                                          0000 0001：不为0则该用户不受任何攻击；*/
        public Int32 bTrader;							/**<是否为交易员*/
        public Int64 i64ContestScore;					/**<比赛积分*/
        public Int32 iContestCount;					/**<比赛次数*/
        public DateTime timeLeft;						/**<用户离开时间*/
        public Int64 i64TimeEnd;						/**<下次比赛开始的时间*/
        public Int64 i64TimeStart;						/**<下次比赛结束的时间*/
        public Int32 iRankNum;						/**<比赛排名*/
    };
    /// <summary>
    /// This class has no constructor that sets header IDs.
    /// </summary>
    public class MSG_GR_R_SafeBoxGetOrSave : DataBase
    {
        public Int32 dwUserID;//数据包处理代码
        public Int64 i64CheckOut;//操作金额
        public Int64 i64MoneyInBank;//用户银行金额
        public Int64 i64MoneyInRoom;//用户游戏中金额
        public int uGameID;//游戏ID
        #region Protected

        /// <summary>
        /// Reads the 32-bit user id, then Pad(8), then three 64-bit amounts, then the game id as an
        /// int.
        /// </summary>
        protected override void UnPackBody()
        {
            dwUserID = ReadInt();//数据包处理代码
            Pad(8);
            i64CheckOut = ReadInt64();//操作金额
            i64MoneyInBank = ReadInt64();//用户银行金额
            i64MoneyInRoom = ReadInt64();//用户游戏中金额
            uGameID = ReadInt();//游戏ID

        }
        #endregion
    }
    public class MSG_GR_R_UserCome : DataBase
    {
        public UserInfoStruct userInfo = new UserInfoStruct();
        #region Protected

        protected override void PackBody()
        {
        }

        /// <summary>
        /// Reads the same record sequence as MSG_GR_R_LogonResult, without the leading room fields
        /// and the Pad(8).
        /// </summary>
        protected override void UnPackBody()
        {


            userInfo.dwUserID = ReadInt();
            userInfo.dwExperience = ReadInt();
            userInfo.dwAccID = ReadInt();
            userInfo.dwPoint = ReadInt();
            userInfo.i64Money = ReadInt64();
            userInfo.i64Bank = ReadInt64();
            userInfo.i64Ingot = ReadInt64();
            userInfo.uWinCount = ReadUInt();

            userInfo.uLostCount = ReadUInt();
            userInfo.uCutCount = ReadUInt();
            userInfo.uMidCount = ReadUInt();
            userInfo.szName = ReadString(61);
            userInfo.szClassName = ReadString(61);

            userInfo.bLogoID = ReadUInt();
            userInfo.bDeskNO = ReadByte();
            userInfo.bDeskStation = ReadByte();
            userInfo.bUserState = ReadByte();
            userInfo.bMember = ReadByte();

            userInfo.bGameMaster = ReadByte();
            userInfo.dwUserIP = ReadUInt();
            userInfo.bBoy = ReadByte();
            userInfo.nickName = ReadString(61);



        }
        #endregion
    }

    public class MSG_GR_R_UserInfo : DataBase
    {
        /// <summary>
        /// Each unpack appends one entry per record read.
        /// </summary>
        public List<UserInfoStruct> ul = new List<UserInfoStruct>();
        #region Protected

        protected override void PackBody()
        {
        }

        /// <summary>
        /// The record count is the payload length divided by the 792-byte stride, with integer
        /// division dropping any remainder. Only the leading fields of each record are read, so
        /// after each record the reader jumps to the start of the next one. For two users it reads
        /// the first record from HEADER_LEN, skips to HEADER_LEN + 792 for the second, and finally
        /// to HEADER_LEN + 1584.
        /// </summary>
        protected override void UnPackBody()
        {
            uint userInfoSize = 792;
            uint userCount = (header.uMessageSize - NetDefine.HEADER_LEN) / userInfoSize;

            for (uint ui = 0; ui < userCount; ui++)
            {
                UserInfoStruct tempInfo = new UserInfoStruct();
                tempInfo.dwUserID = ReadInt();
                tempInfo.dwExperience = ReadInt();
                tempInfo.dwAccID = ReadInt();
                tempInfo.dwPoint = ReadInt();
                tempInfo.i64Money = ReadInt64();
                tempInfo.i64Bank = ReadInt64();
                tempInfo.i64Ingot = ReadInt64();
                tempInfo.uWinCount = ReadUInt();

                tempInfo.uLostCount = ReadUInt();
                tempInfo.uCutCount = ReadUInt();
                tempInfo.uMidCount = ReadUInt();
                tempInfo.szName = ReadString(61);
                tempInfo.szClassName = ReadString(61);

                tempInfo.bLogoID = ReadUInt();
                tempInfo.bDeskNO = ReadByte();
                tempInfo.bDeskStation = ReadByte();
                tempInfo.bUserState = ReadByte();
                tempInfo.bMember = ReadByte();

                tempInfo.bGameMaster = ReadByte();
                tempInfo.dwUserIP = ReadUInt();
                tempInfo.bBoy = ReadByte();
                tempInfo.nickName = ReadString(61);
                ul.Add(tempInfo);
                // The target is computed from the record index, not from the current position, so
                // bytes left unread in a record are skipped and no offset error carries over into
                // the next record.
                uint startIndex = NetDefine.HEADER_LEN + userInfoSize * (ui + 1);
                SkipTo((int)startIndex);

            }

        }
        #endregion
    }

    public class MSG_GR_R_UserLeft : DataBase
    {
       public Int32 dwUserID;
        #region Protected

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            // The body is the 32-bit user id only.
            dwUserID = ReadInt();

        }
        #endregion
    }
    public class MSG_GR_R_UserSitOrStand : DataBase
    {
        public Int32 dwUserID;
        public byte bLock;
        public byte bDeskIndex;
        public byte bDeskStation;
        public byte bUserState;
        public byte bIsDeskOwner;
        #region Protected

        protected override void PackBody()
        {
            WriteInt(dwUserID);
            WriteByte(bLock);
            WriteByte(bDeskIndex);
            WriteByte(bDeskStation);
            WriteByte(bUserState);
            WriteByte(bIsDeskOwner);
        }

        /// <summary>
        /// Mirrors PackBody exactly, a user id int followed by five bytes, so the same object
        /// round-trips.
        /// </summary>
        protected override void UnPackBody()
        {
            dwUserID=ReadInt();
            bLock = ReadByte();
            bDeskIndex = ReadByte();
            bDeskStation = ReadByte();
            bUserState = ReadByte();
            bIsDeskOwner = ReadByte();
        }
        #endregion
    }
}
