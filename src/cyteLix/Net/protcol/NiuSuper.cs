/*
 * Decodes four incoming four-seat state records into flat fields, plus a tagUserResult_NiuNiu4
 * holder in two of them. Each UnPackBody reads bytes, ints and Int64 values strictly in sequence.
 * Pad calls sit where a wider value follows narrower ones, and in places bare ReadByte calls
 * discard bytes instead. Read order often differs from declaration order, so the methods, not the
 * field lists, define the layout. StatusBetOrHog and WaitForShowCard fill tag with the same reads.
 * They differ only in how the bytes after tag.bSplit are skipped.
 */
namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Read order differs from declaration order. All nine single-byte settings, including
    /// iBeenPlayGame, iCallScoreTime, iXiaZhuTime and iSysCardCount, come before the card arrays.
    /// iGameFlag is read right after the arrays.
    /// </summary>
    public class MSG_GR_R_4_StatusBetOrHog  : DataBase
    {
        public byte iVersion = 0;
        public byte iVersion2 = 0;
        public byte iThinkTime = 0;
        public byte iBeginTime = 0;
        public byte iAllCardCount = 0;
        public byte[] iUserCardCount = new byte[4];
        public byte[,] iUserCard = new byte[4, 10];
        public byte[] iUserCardCountSplit = new byte[4];
        public byte[,] iUserCardSplit = new byte[4, 10];
        public byte iBeenPlayGame = 0;
        public byte iCallScoreTime = 0;
        public byte iXiaZhuTime = 0;
        public byte iSysCardCount = 0;
        public tagUserResult_NiuNiu4 tag = new tagUserResult_NiuNiu4();
        public int iUpGradePeople = 0;
        public int iRoomBasePoint = 0;
        public int iRunPublish = 0;
        public long[] iLimitNote = new long[4];
        public int iBaseNote = 0;
        public long[] iTotalNote = new long[4];
        public int iCardShape = 0;
        public byte bGameType = 0;
        public byte iGameNoteSetType = 0;
        public byte iGameFlag = 0;
        public int bIsSuper = 0;
        public int bPlayer = 0;
        public int iRobNtMoney = 0;

        public MSG_GR_R_4_StatusBetOrHog()
        {
        }

        protected override void UnPackBody()
        {
            this.iVersion = base.ReadByte();
            this.iVersion2 = base.ReadByte();
            this.iThinkTime = base.ReadByte();
            this.iBeginTime = base.ReadByte();
            this.iAllCardCount = base.ReadByte();
            this.iBeenPlayGame = base.ReadByte();
            this.iCallScoreTime = base.ReadByte();
            this.iXiaZhuTime = base.ReadByte();
            this.iSysCardCount = base.ReadByte();
            // The card section holds 4 counts, 40 cards, 4 split counts and 40 split cards.
            // Counting from the first byte this method reads, the nine leading bytes occupy
            // offsets 0–8. iUserCardCount then covers 9–12, iUserCard 13–52, the split counts
            // 53–56, the split cards 57–96, and iGameFlag sits at 97.
            for (int Loop = 0; Loop < this.iUserCardCount.Length; Loop++)
            {
                this.iUserCardCount[Loop] = base.ReadByte();
            }
            // Each 4×10 array is filled seat by seat, so offset 23 within a block goes to [2,3].
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    this.iUserCard[i, j] = base.ReadByte();
                }
            }
            for (int m = 0; m < this.iUserCardCountSplit.Length; m++)
            {
                this.iUserCardCountSplit[m] = base.ReadByte();
            }
            for (int n = 0; n < 4; n++)
            {
                for (int card = 0; card < 10; card++)
                {
                    this.iUserCardSplit[n, card] = base.ReadByte();
                }
            }
            this.iGameFlag = base.ReadByte();
            base.Pad(4);
            // The tag section holds six bytes, Pad(4), two ints, four iUserStation ints,
            // iFirstOutPeople, four iUserNote ints and bSplit. The loops use tag's own array
            // lengths, so resizing those arrays in tagUserResult_NiuNiu4 also changes this layout.
            this.tag.bCountNotePeople = base.ReadByte();
            this.tag.bAddTime = base.ReadByte();
            this.tag.iNowBigNoteStyle = base.ReadByte();
            this.tag.iNowBigPeople = base.ReadByte();
            this.tag.iOutPeople = base.ReadByte();
            this.tag.iSplitStation = base.ReadByte();
            base.Pad(4);
            this.tag.iNowBigNote = base.ReadInt();
            this.tag.iTotalNote = base.ReadInt();
            for (int station = 0; station < this.tag.iUserStation.Length; station++)
            {
                this.tag.iUserStation[station] = base.ReadInt();
            }
            this.tag.iFirstOutPeople = base.ReadInt();
            for (int note = 0; note < this.tag.iUserNote.Length; note++)
            {
                this.tag.iUserNote[note] = base.ReadInt();
            }
            this.tag.bSplit = base.ReadByte();
            // Pad(4) after tag.bSplit leads into the three ints. WaitForShowCard consumes three
            // bare bytes at this point instead.
            base.Pad(4);
            this.iUpGradePeople = base.ReadInt();
            this.iRoomBasePoint = base.ReadInt();
            this.iRunPublish = base.ReadInt();
            // Pad(8) comes before the four Int64 limits (32 bytes). A second Pad(8) further down
            // separates the int iBaseNote from the four Int64 totals.
            base.Pad(8);
            for (int limit = 0; limit < this.iLimitNote.Length; limit++)
            {
                this.iLimitNote[limit] = base.ReadInt64();
            }
            this.iBaseNote = base.ReadInt();
            base.Pad(8);
            for (int total = 0; total < this.iTotalNote.Length; total++)
            {
                this.iTotalNote[total] = base.ReadInt64();
            }
            this.iCardShape = base.ReadInt();
            this.bGameType = base.ReadByte();
            this.iGameNoteSetType = base.ReadByte();
            // After the two game-type bytes, Pad(4) precedes bIsSuper, which this record reads as
            // an int.
            base.Pad(4);
            this.bIsSuper = base.ReadInt();
            this.bPlayer = base.ReadInt();
            base.Pad(4);
            this.iRobNtMoney = base.ReadInt();
        }
    }

    /// <summary>
    /// The seven leading bytes are read in declaration order. bIsSuper is a single byte here, while
    /// the other three records read it as an int. So three bytes come before Pad(8) and
    /// i64LimitNote.
    /// </summary>
    public class MSG_GR_R_4_WaitAgreeStatus  : DataBase
    {
        public byte iVersion = 0;
        public byte iVersion2 = 0;
        public byte iThinkTime = 0;
        public byte iBeginTime = 0;
        public byte iCallScoreTime = 0;
        public byte iXiaZhuTime = 0;
        public byte iAllCardCount = 0;
        public int iRoomBasePoint = 0;
        public int iRunPublish = 0;
        public long[] iLimitNote = new long[4];
        public int iBaseNote = 0;
        public int iCardShape = 0;
        public byte bGameType = 0;
        public byte iGameNoteSetType = 0;
        public byte bIsSuper = 0;
        public long i64LimitNote = 0;
        public int iRobNtMoney = 0;

        public MSG_GR_R_4_WaitAgreeStatus()
        {
        }

        protected override void UnPackBody()
        {
            this.iVersion = base.ReadByte();
            this.iVersion2 = base.ReadByte();
            this.iThinkTime = base.ReadByte();
            this.iBeginTime = base.ReadByte();
            this.iCallScoreTime = base.ReadByte();
            this.iXiaZhuTime = base.ReadByte();
            this.iAllCardCount = base.ReadByte();
            base.Pad(4);
            this.iRoomBasePoint = base.ReadInt();
            this.iRunPublish = base.ReadInt();
            // Pad(8) follows the two ints and precedes the four Int64 limits.
            base.Pad(8);
            for (int i = 0; i < this.iLimitNote.Length; i++)
            {
                this.iLimitNote[i] = base.ReadInt64();
            }
            this.iBaseNote = base.ReadInt();
            this.iCardShape = base.ReadInt();
            this.bGameType = base.ReadByte();
            this.iGameNoteSetType = base.ReadByte();
            this.bIsSuper = base.ReadByte();
            base.Pad(8);
            this.i64LimitNote = base.ReadInt64();
            this.iRobNtMoney = base.ReadInt();
        }
    }

    /// <summary>
    /// Alternates narrow and wide fields. The sequence is two bytes, Pad(4), two ints, five bytes,
    /// Pad(4), the int iUpGradePeople, one byte, Pad(4), the int iCardShape, then two bytes before
    /// bIsSuper.
    /// </summary>
    public class MSG_GR_R_4_WaitForNext  : DataBase
    {
        public byte iVersion = 0;
        public byte iVersion2 = 0;
        public int iRoomBasePoint = 0;
        public int iRunPublish = 0;
        public byte iThinkTime = 0;
        public byte iBeginTime = 0;
        public byte iAllCardCount = 0;
        public byte iCallScoreTime = 0;
        public byte iXiaZhuTime = 0;
        public int iUpGradePeople = 0;
        public byte iBeenPlayGame = 0;
        public int iCardShape = 0;
        public byte bGameType = 0;
        public byte iGameNoteSetType = 0;
        public int bIsSuper = 0;
        public int iRobNtMoney = 0;

        public MSG_GR_R_4_WaitForNext()
        {
        }

        protected override void UnPackBody()
        {
            this.iVersion = base.ReadByte();
            this.iVersion2 = base.ReadByte();
            base.Pad(4);
            this.iRoomBasePoint = base.ReadInt();
            this.iRunPublish = base.ReadInt();
            this.iThinkTime = base.ReadByte();
            this.iBeginTime = base.ReadByte();
            this.iAllCardCount = base.ReadByte();
            this.iCallScoreTime = base.ReadByte();
            this.iXiaZhuTime = base.ReadByte();
            base.Pad(4);
            this.iUpGradePeople = base.ReadInt();
            this.iBeenPlayGame = base.ReadByte();
            base.Pad(4);
            this.iCardShape = base.ReadInt();
            this.bGameType = base.ReadByte();
            this.iGameNoteSetType = base.ReadByte();
            // bIsSuper is a full int after two bytes; ReadInt aligns it to 4 by itself.
            this.bIsSuper = base.ReadInt();
            base.Pad(4);
            this.iRobNtMoney = base.ReadInt();
        }
    }

    /// <summary>
    /// The largest record. Six bytes, 28 SysCard bytes and three more bytes (37 in all) come before
    /// Pad(8). Then come the Int64 limits, six ints, the Int64 totals, three four-int arrays, the
    /// tag section and the card arrays.
    /// </summary>
    public class MSG_GR_R_4_WaitForShowCard : DataBase
    {
        public byte iVersion = 0;
        public byte iVersion2 = 0;
        public byte iThinkTime = 0;
        public byte iBeginTime = 0;
        public byte iAllCardCount = 0;
        public byte iBeenPlayGame = 0;
        public byte[] SysCard = new byte[28];
        public byte iSysCardCount = 0;
        public byte iCallScoreTime = 0;
        public byte iXiaZhuTime = 0;
        public long[] iLimitNote = new long[4];
        public int iBaseNote = 0;
        public int iRoomBasePoint = 0;
        public int iRunPublish = 0;
        public int iUpGradePeople = 0;
        public int iOutCardPeople = 0;
        public int iFirstOutPeople = 0;
        public long[] iTotalNote = new long[4];
        public int[] iThisGameNote = new int[4];
        public int[] iTotalGameNote = new int[4];
        public int[] iUserStation = new int[4];
        public byte bSplit = 0;
        public byte iSplitStation = 0;
        public tagUserResult_NiuNiu4 tag = new tagUserResult_NiuNiu4();
        public byte[] iUserCardCount = new byte[4];
        public byte[,] iUserCard = new byte[4, 10];
        public byte[] bBullCard = new byte[3];
        public byte[] iUserCardCountSplit = new byte[4];
        public byte[,] iUserCardSplit = new byte[4, 10];
        public int iCardShape = 0;
        public byte bGameType = 0;
        public byte iGameNoteSetType = 0;
        public int bIsSuper = 0;
        public int bPlayer = 0;
        public int iRobNtMoney = 0;

        public MSG_GR_R_4_WaitForShowCard()
        {
        }

        protected override void UnPackBody()
        {
            this.iVersion = base.ReadByte();
            this.iVersion2 = base.ReadByte();
            this.iThinkTime = base.ReadByte();
            this.iBeginTime = base.ReadByte();
            this.iAllCardCount = base.ReadByte();
            this.iBeenPlayGame = base.ReadByte();
            // The loop bound is the literal 28, not SysCard.Length, so it matches the array only
            // while the array keeps 28 entries.
            for (int i = 0; i < 28; i++)
            {
                this.SysCard[i] = base.ReadByte();
            }
            this.iSysCardCount = base.ReadByte();
            this.iCallScoreTime = base.ReadByte();
            this.iXiaZhuTime = base.ReadByte();
            base.Pad(8);
            for (int j = 0; j < this.iLimitNote.Length; j++)
            {
                this.iLimitNote[j] = base.ReadInt64();
            }
            this.iBaseNote = base.ReadInt();
            this.iRoomBasePoint = base.ReadInt();
            this.iRunPublish = base.ReadInt();
            this.iUpGradePeople = base.ReadInt();
            this.iOutCardPeople = base.ReadInt();
            this.iFirstOutPeople = base.ReadInt();
            // Four Int64 totals come first, then three arrays of four ints each (48 bytes), read
            // per seat.
            for (int k = 0; k < this.iTotalNote.Length; k++)
            {
                this.iTotalNote[k] = base.ReadInt64();
            }
            for (int m = 0; m < this.iThisGameNote.Length; m++)
            {
                this.iThisGameNote[m] = base.ReadInt();
            }
            for (int n = 0; n < this.iTotalGameNote.Length; n++)
            {
                this.iTotalGameNote[n] = base.ReadInt();
            }
            for (int station = 0; station < this.iUserStation.Length; station++)
            {
                this.iUserStation[station] = base.ReadInt();
            }
            this.bSplit = base.ReadByte();
            this.iSplitStation = base.ReadByte();
            // Two bytes after bSplit and iSplitStation are read and discarded, so four bytes are
            // consumed before tag's leading bytes begin.
            base.ReadByte();
            base.ReadByte();
            this.tag.bCountNotePeople = base.ReadByte();
            this.tag.bAddTime = base.ReadByte();
            this.tag.iNowBigNoteStyle = base.ReadByte();
            this.tag.iNowBigPeople = base.ReadByte();
            this.tag.iOutPeople = base.ReadByte();
            this.tag.iSplitStation = base.ReadByte();
            base.Pad(4);
            this.tag.iNowBigNote = base.ReadInt();
            this.tag.iTotalNote = base.ReadInt();
            for (int tagStation = 0; tagStation < this.tag.iUserStation.Length; tagStation++)
            {
                this.tag.iUserStation[tagStation] = base.ReadInt();
            }
            this.tag.iFirstOutPeople = base.ReadInt();
            for (int note = 0; note < this.tag.iUserNote.Length; note++)
            {
                this.tag.iUserNote[note] = base.ReadInt();
            }
            this.tag.bSplit = base.ReadByte();
            // Three bytes are read and dropped after tag.bSplit. They take the place of the Pad(4)
            // that StatusBetOrHog uses at this point.
            base.ReadByte();
            base.ReadByte();
            base.ReadByte();
            for (int count = 0; count < this.iUserCardCount.Length; count++)
            {
                this.iUserCardCount[count] = base.ReadByte();
            }
            for (int user = 0; user < 4; user++)
            {
                for (int card = 0; card < 10; card++)
                {
                    this.iUserCard[user, card] = base.ReadByte();
                }
            }
            // bBullCard's three bytes sit between the main card array and the split counts. In
            // StatusBetOrHog, by contrast, the split counts follow the card array directly.
            this.bBullCard[0] = base.ReadByte();
            this.bBullCard[1] = base.ReadByte();
            this.bBullCard[2] = base.ReadByte();
            for (int splitCount = 0; splitCount < this.iUserCardCountSplit.Length; splitCount++)
            {
                this.iUserCardCountSplit[splitCount] = base.ReadByte();
            }
            for (int splitUser = 0; splitUser < 4; splitUser++)
            {
                for (int splitCard = 0; splitCard < 10; splitCard++)
                {
                    this.iUserCardSplit[splitUser, splitCard] = base.ReadByte();
                }
            }
            // Pad(4) precedes iCardShape after the split card section. A second Pad(4) after the
            // two game-type bytes precedes bIsSuper.
            base.Pad(4);
            this.iCardShape = base.ReadInt();
            this.bGameType = base.ReadByte();
            this.iGameNoteSetType = base.ReadByte();
            base.Pad(4);
            this.bIsSuper = base.ReadInt();
            this.bPlayer = base.ReadInt();
            this.iRobNtMoney = base.ReadInt();
        }
    }

    /// <summary>
    /// Plain holder with no reading logic of its own. Its iUserStation and iUserNote lengths (4
    /// each) set how many ints the tag loops in StatusBetOrHog and WaitForShowCard consume.
    /// </summary>
    public class tagUserResult_NiuNiu4
    {
        public byte bCountNotePeople = 0;
        public byte bAddTime = 0;
        public byte iNowBigNoteStyle;
        public byte iNowBigPeople;
        public byte iOutPeople;
        public byte iSplitStation;
        public int[] iUserStation = new int[4];
        public int[] iUserNote = new int[4];
        public int iNowBigNote = 0;
        public int iTotalNote = 0;
        public int iFirstOutPeople = 0;
        public byte bSplit = 0;
    }
}
