/*
 * Decodes three incoming status records that start with the same layout: a station byte, two ints,
 * three six-entry byte arrays and six ints, all stored in a BData. WaitAgreeStatus reads that same
 * start and then the InitData fields. OnShowCard reads everything WaitAgreeStatus reads, then adds
 * six ints and five card bytes. Each class overrides only UnPackBody, and each writes the shared
 * start out on its own, so a change to it must be copied into all three by hand.
 */
namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Reads the full WaitAgreeStatus sequence, then appends six ints into iUCCount and five bytes
    /// into byUCard. The two tail loops run to those arrays' lengths, so resizing either array
    /// changes how many bytes are consumed.
    /// </summary>
    public class MSG_GR_R_TB_OnShowCard  : DataBase
    {
        public BData bData = new BData();
        public InitData initData = new InitData();
        public int[] iUCCount = new int[6];
        public byte[] byUCard = new byte[5];

        public MSG_GR_R_TB_OnShowCard()
        {
        }

        protected override void UnPackBody()
        {
            this.bData.bGameStation = base.ReadByte();
            // The station byte is followed by Pad(4) before the two ints. This byte, Pad(4), int
            // pattern appears in all three classes and has to stay identical in each.
            base.Pad(4);
            this.bData.iRBPoint = base.ReadInt();
            this.bData.iRPublish = base.ReadInt();
            // The three six-pass loops write indices 0 to 5 of BData's arrays, so each of those
            // arrays must hold at least six entries. Together the loops read 18 bytes before the
            // next Pad(4).
            for (int Loop = 0; Loop < 6; Loop++)
            {
                this.bData.bIsInGame[Loop] = base.ReadByte();
            }
            for (int i = 0; i < 6; i++)
            {
                this.bData.bHaveBaiPai[i] = base.ReadByte();
            }
            for (int j = 0; j < 6; j++)
            {
                this.bData.bIsAuto[j] = base.ReadByte();
            }
            base.Pad(4);
            for (int k = 0; k < 6; k++)
            {
                this.bData.bIsSuper[k] = base.ReadInt();
            }
            // InitData section: one int, four single bytes, Pad(4), an unsigned int, then iACCount
            // as one byte followed by Pad(4).
            this.initData.iBaseNote = base.ReadInt();
            this.initData.byBTime = base.ReadByte();
            this.initData.bySCTime = base.ReadByte();
            this.initData.byTTime = base.ReadByte();
            this.initData.byRTime = base.ReadByte();
            base.Pad(4);
            this.initData.iCardShape = base.ReadUInt();
            this.initData.iACCount = base.ReadByte();
            base.Pad(4);
            // The tail is read after the InitData section's closing Pad(4): 6 ints (24 bytes),
            // then 5 card bytes.
            for (int m = 0; m < this.iUCCount.Length; m++)
            {
                this.iUCCount[m] = base.ReadInt();
            }
            for (int n = 0; n < this.byUCard.Length; n++)
            {
                this.byUCard[n] = base.ReadByte();
            }
        }
    }

    public class MSG_GR_R_TB_ReceiveGameStatus  : DataBase
    {
        public BData bData = new BData();

        public MSG_GR_R_TB_ReceiveGameStatus()
        {
        }

        protected override void UnPackBody()
        {
            this.bData.bGameStation = base.ReadByte();
            base.Pad(4);
            this.bData.iRBPoint = base.ReadInt();
            this.bData.iRPublish = base.ReadInt();
            for (int Loop = 0; Loop < 6; Loop++)
            {
                this.bData.bIsInGame[Loop] = base.ReadByte();
            }
            for (int i = 0; i < 6; i++)
            {
                this.bData.bHaveBaiPai[i] = base.ReadByte();
            }
            for (int j = 0; j < 6; j++)
            {
                this.bData.bIsAuto[j] = base.ReadByte();
            }
            base.Pad(4);
            for (int k = 0; k < 6; k++)
            {
                this.bData.bIsSuper[k] = base.ReadInt();
            }
        }
    }

    /// <summary>
    /// Reads the shared BData start plus the InitData section. OnShowCard repeats exactly this
    /// sequence before its own tail, so any edit here must also be made there.
    /// </summary>
    public class MSG_GR_R_TB_WaitAgreeStatus  : DataBase
    {
        public BData bData = new BData();
        public InitData initData = new InitData();

        public MSG_GR_R_TB_WaitAgreeStatus()
        {
        }

        protected override void UnPackBody()
        {
            this.bData.bGameStation = base.ReadByte();
            base.Pad(4);
            this.bData.iRBPoint = base.ReadInt();
            this.bData.iRPublish = base.ReadInt();
            for (int Loop = 0; Loop < 6; Loop++)
            {
                this.bData.bIsInGame[Loop] = base.ReadByte();
            }
            for (int i = 0; i < 6; i++)
            {
                this.bData.bHaveBaiPai[i] = base.ReadByte();
            }
            for (int j = 0; j < 6; j++)
            {
                this.bData.bIsAuto[j] = base.ReadByte();
            }
            base.Pad(4);
            for (int k = 0; k < 6; k++)
            {
                this.bData.bIsSuper[k] = base.ReadInt();
            }
            this.initData.iBaseNote = base.ReadInt();
            this.initData.byBTime = base.ReadByte();
            this.initData.bySCTime = base.ReadByte();
            this.initData.byTTime = base.ReadByte();
            this.initData.byRTime = base.ReadByte();
            base.Pad(4);
            this.initData.iCardShape = base.ReadUInt();
            this.initData.iACCount = base.ReadByte();
        }
    }
}
