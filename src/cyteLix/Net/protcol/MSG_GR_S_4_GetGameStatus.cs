/*
 * Defines four-seat message bodies. Request types set the header main and assistant IDs in their
 * constructors and write fields in PackBody. Reply types read fields back in UnPackBody. Each
 * reader takes fields strictly in sequence, so the order of reads and Pad calls is the layout.
 * Pad(4) mostly comes before ints and Pad(8) before Int64 values that follow narrower fields.
 * Fixed array sizes (four seats, 52 system cards, 10 cards per seat) set how many bytes each loop
 * consumes. HogBegin is the only type here whose PackBody and UnPackBody are both non-empty and
 * mirror each other.
 */
namespace cyteLix.Net.protcol 
{
    /// <summary>
    /// Status request with header 150/1. Its one-byte body holds bEnableWatch, which stays 0 unless
    /// the caller sets it before packing.
    /// </summary>
    public class MSG_GR_S_4_GetGameStatus : DataBase
    {
        public byte bEnableWatch = 0;

        public MSG_GR_S_4_GetGameStatus()
        {
            this.header.bMainID = 150;
            this.header.bAssistantID = 1;
            this.header.bHandleCode = 0;
        }

        protected override void PackBody()
        {
            base.WriteByte(this.bEnableWatch);
        }
    }

    /// <summary>
    /// Header 180/55. PackBody and UnPackBody walk the same sequence: byte, Pad(4), int, two bytes,
    /// Pad(4). A body packed by this class therefore decodes back into the same field values.
    /// HogFinish and HogResult read this same layout.
    /// </summary>
    public class MSG_GR_RS_4_HogBegin  : DataBase
    {
        public byte bDeskStation = 0;
        public int iValue = 0;
        public byte bCallScoreflag;
        public byte bPlayer;

        public MSG_GR_RS_4_HogBegin()
        {
            this.header.bMainID = 180;
            this.header.bAssistantID = 55;
            this.header.bHandleCode = 0;
        }

        protected override void PackBody()
        {
            base.WriteByte(this.bDeskStation);
            base.Pad(4);
            base.WriteInt(this.iValue);
            base.WriteByte(this.bCallScoreflag);
            base.WriteByte(this.bPlayer);
            // The closing Pad(4) is part of the layout and appears in both methods. Keep the two
            // methods in step if it is ever changed.
            base.Pad(4);
        }

        protected override void UnPackBody()
        {
            this.bDeskStation = base.ReadByte();
            base.Pad(4);
            this.iValue = base.ReadInt();
            this.bCallScoreflag = base.ReadByte();
            this.bPlayer = base.ReadByte();
            base.Pad(4);
        }
    }

    /// <summary>
    /// Fields are read in declaration order, with one exception: bZhuangjia comes last, after the
    /// three ints. The iLimitNote and SysCard arrays sit between iBaseNote and those ints.
    /// </summary>
    public class MSG_GR_R_4_BetBegin  : DataBase
    {
        public byte AllCardCount = 0;
        public int iBaseNote = 0;
        public long[] iLimitNote = new long[4];
        public byte[] SysCard = new byte[52];
        public int iNt = 0;
        public int iGamePlayNum = 0;
        public int iRealPlayNum = 0;
        public byte bZhuangjia = 0;

        public MSG_GR_R_4_BetBegin()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.AllCardCount = base.ReadByte();
            base.Pad(4);
            this.iBaseNote = base.ReadInt();
            // Pad(8) follows the int iBaseNote because the next four values are Int64. These four
            // limits take 32 bytes.
            base.Pad(8);
            this.iLimitNote[0] = base.ReadInt64();
            this.iLimitNote[1] = base.ReadInt64();
            this.iLimitNote[2] = base.ReadInt64();
            this.iLimitNote[3] = base.ReadInt64();
            // This loop reads SysCard.Length bytes (52), one per slot. Changing the array size
            // changes how much of the body is consumed and moves iNt and every field after it.
            for (int Loop = 0; Loop < this.SysCard.Length; Loop++)
            {
                this.SysCard[Loop] = base.ReadByte();
            }
            // Pad(4) after the 52 card bytes precedes the three ints. bZhuangjia is a lone byte at
            // the end with no closing Pad.
            base.Pad(4);
            this.iNt = base.ReadInt();
            this.iGamePlayNum = base.ReadInt();
            this.iRealPlayNum = base.ReadInt();
            this.bZhuangjia = base.ReadByte();
        }

    }

    /// <summary>
    /// Three single bytes come first, then Pad(8) before the Int64 iCurNote, then one more byte for
    /// NoHitStation.
    /// </summary>
    public class MSG_GR_R_4_BetResult  : DataBase
    {
        public byte bIsRealPlayer = 0;
        public byte bAddStyle = 0;
        public byte iOutPeople = 0;
        public long iCurNote = 0;
        public byte NoHitStation = 0;

        public MSG_GR_R_4_BetResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bIsRealPlayer = base.ReadByte();
            this.bAddStyle = base.ReadByte();
            this.iOutPeople = base.ReadByte();
            base.Pad(8);
            this.iCurNote = base.ReadInt64();
            this.NoHitStation = base.ReadByte();
        }
    }

    /// <summary>
    /// iUpGradeStation is declared first but read only after both money arrays, so the field list
    /// does not follow the read order.
    /// </summary>
    public class MSG_GR_R_4_GameEnd : DataBase
    {
        public byte iUpGradeStation;
        public int[] iUserState = new int[4];
        public byte[] iCardShape = new byte[4];
        public long[] iTurePoint = new long[4];
        public long[] iChangeMoney = new long[8];
        public byte[,] iUpBullCard = new byte[4, 3];
        public byte[,] iCardList = new byte[4, 10];

        public MSG_GR_R_4_GameEnd()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            // The first 20 bytes are four 4-byte ints and four 1-byte shapes. Pad(8) then precedes
            // 4 plus 8 Int64 values, 96 bytes in all.
            for (int Loop = 0; Loop < this.iUserState.Length; Loop++)
            {
                this.iUserState[Loop] = base.ReadInt();
            }
            for (int i = 0; i < this.iCardShape.Length; i++)
            {
                this.iCardShape[i] = base.ReadByte();
            }
            base.Pad(8);
            for (int m = 0; m < this.iTurePoint.Length; m++)
            {
                this.iTurePoint[m] = base.ReadInt64();
            }
            // iChangeMoney has eight entries, though the per-seat arrays above have four. The loop
            // runs to the array length, so all eight are consumed.
            for (int n = 0; n < this.iChangeMoney.Length; n++)
            {
                this.iChangeMoney[n] = base.ReadInt64();
            }
            this.iUpGradeStation = base.ReadByte();
            // Filled row-major with the seat as the outer index, so the 12 bytes go to [0,0],
            // [0,1], [0,2], [1,0] and so on. The fifth byte (offset 4) lands in [1,1]. The 40-byte
            // iCardList block after it uses the same order with ten per seat.
            for (int user = 0; user < 4; user++)
            {
                for (int bull = 0; bull < 3; bull++)
                {
                    this.iUpBullCard[user, bull] = base.ReadByte();
                }
            }
            for (int listUser = 0; listUser < 4; listUser++)
            {
                for (int card = 0; card < 10; card++)
                {
                    this.iCardList[listUser, card] = base.ReadByte();
                }
            }
        }
    }

    /// <summary>
    /// Same read sequence as MSG_GR_RS_4_HogBegin.UnPackBody. Change all three together if that
    /// layout changes.
    /// </summary>
    public class MSG_GR_R_4_HogFinish : DataBase
    {
        public byte bDeskStation = 0;
        public int iValue = 0;
        public byte bCallScoreflag;
        public byte bPlayer;

        public MSG_GR_R_4_HogFinish()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bDeskStation = base.ReadByte();
            base.Pad(4);
            this.iValue = base.ReadInt();
            this.bCallScoreflag = base.ReadByte();
            this.bPlayer = base.ReadByte();
            base.Pad(4);
        }
    }

    /// <summary>
    /// Identical layout to HogFinish; only the class type tells the two apart.
    /// </summary>
    public class MSG_GR_R_4_HogResult : DataBase
    {
        public byte bDeskStation = 0;
        public int iValue = 0;
        public byte bCallScoreflag;
        public byte bPlayer;

        public MSG_GR_R_4_HogResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bDeskStation = base.ReadByte();
            base.Pad(4);
            this.iValue = base.ReadInt();
            this.bCallScoreflag = base.ReadByte();
            this.bPlayer = base.ReadByte();
            base.Pad(4);
        }
    }

    /// <summary>
    /// After the int dwUserID, Pad(8) precedes three Int64 totals (24 bytes). Four count bytes
    /// follow, then the RECEIVEMONEY section: bISOpen as a byte, Pad(8), two Int64 values and five
    /// ints.
    /// </summary>
    public class MSG_GR_R_4_RefreshUserInfo  : DataBase
    {
        public int dwUserID = 0;
        public long dwPoint = 0;
        public long dwMoney = 0;
        public long dwSend = 0;
        public byte bWinCount = 0;
        public byte bLostCount = 0;
        public byte bMidCount = 0;
        public byte bCutCount = 0;
        public RECEIVEMONEY strAutoSendMoney = new RECEIVEMONEY();

        public MSG_GR_R_4_RefreshUserInfo()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.dwUserID = base.ReadInt();
            base.Pad(8);
            this.dwPoint = base.ReadInt64();
            this.dwMoney = base.ReadInt64();
            this.dwSend = base.ReadInt64();
            this.bWinCount = base.ReadByte();
            this.bLostCount = base.ReadByte();
            this.bMidCount = base.ReadByte();
            this.bCutCount = base.ReadByte();
            // This Pad(8) follows the four count bytes and precedes bISOpen, which is only a byte.
            // The next Pad(8) sits before the Int64 i64Money.
            base.Pad(8);
            this.strAutoSendMoney.bISOpen = base.ReadByte();
            base.Pad(8);
            this.strAutoSendMoney.i64Money = base.ReadInt64();
            this.strAutoSendMoney.i64MinMoney = base.ReadInt64();
            this.strAutoSendMoney.iCount = base.ReadInt();
            this.strAutoSendMoney.iTotal = base.ReadInt();
            this.strAutoSendMoney.iTime = base.ReadInt();
            this.strAutoSendMoney.iResultCode = base.ReadInt();
            this.strAutoSendMoney.iLessPoint = base.ReadInt();
        }
    }

    /// <summary>
    /// Reads iStartPos, then 20 card bytes filled seat by seat, then one count byte per seat. With
    /// five cards per seat, offset 7 of the card section goes to [1,2].
    /// </summary>
    public class MSG_GR_R_4_SendCardBegin  : DataBase
    {
        public byte iStartPos = 0;
        public byte[,] iUserCard = new byte[4, 5];
        public byte[] iUserCardCount = new byte[4];

        public MSG_GR_R_4_SendCardBegin()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.iStartPos = base.ReadByte();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    this.iUserCard[i, j] = base.ReadByte();
                }
            }
            for (int Loop = 0; Loop < this.iUserCardCount.Length; Loop++)
            {
                this.iUserCardCount[Loop] = base.ReadByte();
            }
        }
    }

    /// <summary>
    /// Both bodies are empty, so this message carries only its header.
    /// </summary>
    public class MSG_GR_R_4_SendCardResult  : DataBase
    {
        public MSG_GR_R_4_SendCardResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
        }
    }

    /// <summary>
    /// The body is a single byte, stored as the station in iOutDeskStation.
    /// </summary>
    public class MSG_GR_R_4_ShowBegin : DataBase
    {
        public byte iOutDeskStation = 0;

        public MSG_GR_R_4_ShowBegin()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.iOutDeskStation = base.ReadByte();
        }
    }

    /// <summary>
    /// Two bytes, read in the same order as the fields are declared.
    /// </summary>
    public class MSG_GR_R_4_ShowCardResult  : DataBase
    {
        public byte bIsRealPlayer = 0;
        public byte bDeskStation = 0;

        public MSG_GR_R_4_ShowCardResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bIsRealPlayer = base.ReadByte();
            this.bDeskStation = base.ReadByte();
        }
    }

    /// <summary>
    /// Header 180/51. The write order differs from the declaration order: iVrebType, Pad(8), the
    /// Int64 iNote, the three bUpCard bytes, then a closing Pad(8). The loop writes bUpCard's full
    /// length, so resizing that array changes the body size.
    /// </summary>
    public class MSG_GR_S_4_BetBegin  : DataBase
    {
        public byte iVrebType = 0;
        public byte[] bUpCard = new byte[3];
        public long iNote = 0;

        public MSG_GR_S_4_BetBegin()
        {
            this.header.bMainID = 180;
            this.header.bAssistantID = 51;
            this.header.bHandleCode = 0;
        }

        protected override void PackBody()
        {
            base.WriteByte(this.iVrebType);
            base.Pad(8);
            base.WriteInt64(this.iNote);
            for (int Loop = 0; Loop < this.bUpCard.Length; Loop++)
            {
                base.WriteByte(this.bUpCard[Loop]);
            }
            base.Pad(8);
        }
    }

    /// <summary>
    /// Same body layout as MSG_GR_S_4_BetBegin; only the assistant ID (89 instead of 51) separates
    /// the two. UnPackBody is empty, so nothing is read back into these fields.
    /// </summary>
    public class MSG_GR_S_4_ShowCard  : DataBase
    {
        public byte iVrebType = 0;
        public byte[] bUpCard = new byte[3] ;
        public long iNote = 0;
        public MSG_GR_S_4_ShowCard()
        {
            this.header.bMainID = 180;
            this.header.bAssistantID = 89;
            this.header.bHandleCode = 0;
        }

        protected override void PackBody()
        {
            base.WriteByte(this.iVrebType);
            base.Pad(8);
            base.WriteInt64(this.iNote);
            for (int Loop = 0; Loop < this.bUpCard.Length; Loop++)
            {
                base.WriteByte(this.bUpCard[Loop]);
            }
            base.Pad(8);
        }

        protected override void UnPackBody()
        {
        }
    }
}
