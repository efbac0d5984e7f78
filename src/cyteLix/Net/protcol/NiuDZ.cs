/*
 * Two-seat versions of the four-seat bodies. They keep the same read and write sequences, but
 * per-seat arrays have 2 entries and several loops become two explicit reads. The request types
 * reuse the four-seat header IDs (180/51 and 180/89) with identical bodies, so the header alone
 * does not tell the two variants apart. Each reader consumes the stream in order, so every Pad
 * call's position and every array length is part of the layout.
 */
namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Same as the four-seat BetBegin except that only two Int64 limits are read and there is no
    /// trailing bZhuangjia byte. The body ends at iRealPlayNum.
    /// </summary>
    public class MSG_GR_R_2_BetBegin : DataBase
    {
        public byte AllCardCount = 0;
        public int iBaseNote = 0;
        public long[] iLimitNote = new long[2];
        public byte[] SysCard = new byte[52];
        public int iNt = 0;
        public int iGamePlayNum = 0;
        public int iRealPlayNum = 0;

        public MSG_GR_R_2_BetBegin()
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
            // Pad(8) after iBaseNote precedes the two Int64 limits (16 bytes). The 52 SysCard
            // bytes follow, then Pad(4) before the three ints.
            base.Pad(8);
            this.iLimitNote[0] = base.ReadInt64();
            this.iLimitNote[1] = base.ReadInt64();
            for (int Loop = 0; Loop < this.SysCard.Length; Loop++)
            {
                this.SysCard[Loop] = base.ReadByte();
            }
            base.Pad(4);
            this.iNt = base.ReadInt();
            this.iGamePlayNum = base.ReadInt();
            this.iRealPlayNum = base.ReadInt();
        }
    }

    /// <summary>
    /// There is no bIsRealPlayer byte, so only two bytes come before Pad(8), against three in the
    /// four-seat BetResult.
    /// </summary>
    public class MSG_GR_R_2_BetResult  : DataBase
    {
        public byte bAddStyle = 0;
        public byte iOutPeople = 0;
        public long iCurNote = 0;
        public byte NoHitStation = 0;

        public MSG_GR_R_2_BetResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.bAddStyle = base.ReadByte();
            this.iOutPeople = base.ReadByte();
            base.Pad(8);
            this.iCurNote = base.ReadInt64();
            this.NoHitStation = base.ReadByte();
        }
    }

    /// <summary>
    /// iUpGradeStation is declared first but read after the money arrays. iChangeMoney still has
    /// eight Int64 entries, though the per-seat arrays have two.
    /// </summary>
    public class MSG_GR_R_2_GameEnd  : DataBase
    {
        public byte iUpGradeStation;
        public int[] iUserState = new int[2];
        public byte[] iCardShape = new byte[2];
        public long[] iTurePoint = new long[2];
        public long[] iChangeMoney = new long[8];
        public byte[,] iUpBullCard = new byte[2, 3];
        public byte[,] iCardList = new byte[2, 10];

        public MSG_GR_R_2_GameEnd()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            // Seat values are read at fixed indices 0 and 1, not in loops, so enlarging these
            // arrays would not read more data. Eight bytes of ints and two shape bytes come before
            // Pad(8).
            this.iUserState[0] = base.ReadInt();
            this.iUserState[1] = base.ReadInt();
            this.iCardShape[0] = base.ReadByte();
            this.iCardShape[1] = base.ReadByte();
            base.Pad(8);
            this.iTurePoint[0] = base.ReadInt64();
            this.iTurePoint[1] = base.ReadInt64();
            for (int Loop = 0; Loop < this.iChangeMoney.Length; Loop++)
            {
                this.iChangeMoney[Loop] = base.ReadInt64();
            }
            this.iUpGradeStation = base.ReadByte();

            // Filled row-major with the seat as the outer index, so the six bytes go to [0,0],
            // [0,1], [0,2], [1,0], [1,1], [1,2]. The 20-byte card list after it holds ten per
            // seat, so its byte at offset 12 lands in [1,2].
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    this.iUpBullCard[i, j] = base.ReadByte();
                }
            }

            for (int k = 0; k < 2; k++)
            {
                for (int m = 0; m < 10; m++)
                {
                    this.iCardList[k, m] = base.ReadByte();
                }
            }
        }
    }

    /// <summary>
    /// Shares its layout with HogResult and the four-seat Hog records: byte, Pad(4), int, two
    /// bytes, closing Pad(4).
    /// </summary>
    public class MSG_GR_R_2_HogFinish  : DataBase
    {
        public byte bDeskStation = 0;
        public int iValue = 0;
        public byte bCallScoreflag;
        public byte bPlayer;

        public MSG_GR_R_2_HogFinish()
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

    public class MSG_GR_R_2_HogResult  : DataBase
    {
        public byte bDeskStation = 0;
        public int iValue = 0;
        public byte bCallScoreflag;
        public byte bPlayer;

        public MSG_GR_R_2_HogResult()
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
    /// Same read sequence as the four-seat RefreshUserInfo, including the RECEIVEMONEY section,
    /// because no field here depends on the seat count.
    /// </summary>
    public class MSG_GR_R_2_RefreshUserInfo  : DataBase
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

        public MSG_GR_R_2_RefreshUserInfo()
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
    /// After iStartPos come two seats of five card bytes each, then two count bytes read at fixed
    /// indices.
    /// </summary>
    public class MSG_GR_R_2_SendCardBegin  : DataBase
    {
        public byte iStartPos = 0;
        public byte[,] iUserCard = new byte[2, 5];
        public byte[] iUserCardCount = new byte[2];

        public MSG_GR_R_2_SendCardBegin()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            this.iStartPos = base.ReadByte();
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    this.iUserCard[i, j] = base.ReadByte();
                }
            }
            // Fixed indices mean the count bytes are not tied to iUserCardCount.Length, unlike the
            // four-seat version.
            this.iUserCardCount[0] = base.ReadByte();
            this.iUserCardCount[1] = base.ReadByte();
        }
    }

    /// <summary>
    /// Both bodies are empty, so this message carries only its header.
    /// </summary>
    public class MSG_GR_R_2_SendCardResult  : DataBase
    {
        public MSG_GR_R_2_SendCardResult()
        {
        }

        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
        }
    }

    public class MSG_GR_R_2_ShowBegin  : DataBase
    {
        public byte iOutDeskStation = 0;
        public MSG_GR_R_2_ShowBegin()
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

    public class MSG_GR_R_2_ShowCardResult : DataBase
    {
        public byte bIsRealPlayer = 0;
        public byte bDeskStation = 0;

        public MSG_GR_R_2_ShowCardResult()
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
    /// The header (180/51) and the body sequence (iVrebType, Pad(8), iNote, three bUpCard bytes,
    /// Pad(8)) match MSG_GR_S_4_BetBegin exactly. The fields are declared in a different order
    /// here, but only PackBody's order matters.
    /// </summary>
    public class MSG_GR_S_2_BetBegin : DataBase
    {
        public byte iVrebType = 0;
        public long iNote = 0;
        public byte[] bUpCard = new byte[3];

        public MSG_GR_S_2_BetBegin()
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
    /// Same body as the two-seat BetBegin, with assistant ID 89. UnPackBody is empty, so nothing is
    /// read back into these fields.
    /// </summary>
    public class MSG_GR_S_2_ShowCard : DataBase
    {
        public byte iVrebType = 0;
        public long iNote = 0;
        public byte[] bUpCard = new byte[3];

        public MSG_GR_S_2_ShowCard()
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
