/*
 * Decodes the table state while players are showing cards. It first reads the same BData and
 * InitData as MSG_GR_R_TB_WaitForNet, then six ints, five card bytes, a second InitData in s_Data,
 * five more card bytes and a remaining-time int. The first part repeats WaitForNet's reads line
 * for line, so both must change together. Every field is read in sequence, with Pad calls between
 * fields of different sizes, so a missing or extra read shifts everything after it.
 */
using UnityEngine;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_TB_WaitForShowCard : DataBase
    {
        public BData bData = new BData();
        public InitData initData = new InitData();
        public int[] iUCCount = new int[6];
        /// <summary>
        /// Holds a single hand of five cards, unlike the 6-by-5 table in MSG_GR_R_TB_GetCard.
        /// </summary>
        public byte[] byUCard = new byte[5];
        public InitData s_Data = new InitData();
        public byte[] byDownCard = new byte[5];
        public int iSurplusTime;

        public MSG_GR_R_TB_WaitForShowCard()
        {
            
        }
        protected override void UnPackBody()
        {
            bData.bGameStation = this.ReadByte();
            Pad(4);
            bData.iRBPoint = this.ReadInt();
            bData.iRPublish = this.ReadInt();
            for (int i = 0; i < 6; i++)
            {
                bData.bIsInGame[i] = this.ReadByte();
            }
            for (int i = 0; i < 6; i++)
            {
                bData.bHaveBaiPai[i] = this.ReadByte();
            }
            for (int i = 0; i < 6; i++)
            {
                bData.bIsAuto[i] = this.ReadByte();
            }
            Pad(4);
            for (int i = 0; i < 6; i++)
            {
                bData.bIsSuper[i] = this.ReadInt();
            }
            initData.iBaseNote = this.ReadInt();
            initData.byBTime = this.ReadByte();
            initData.bySCTime = this.ReadByte();
            initData.byTTime = this.ReadByte();
            initData.byRTime = this.ReadByte();
            Pad(4);
            initData.iCardShape = this.ReadUInt();
            initData.iACCount = this.ReadByte();

            // Pad(4) comes before the six ints that follow the first InitData block.
            Pad(4);
            for (int i = 0; i < iUCCount.Length; ++i )
            {
                iUCCount[i] = this.ReadInt();
            }
            for (int i = 0; i < byUCard.Length; i++)
            {
                byUCard[i] = this.ReadByte();
            }
            Pad(4);
            // s_Data is read with the same steps as initData, including the Pad(4) before
            // iCardShape.
            s_Data.iBaseNote = this.ReadInt();
            s_Data.byBTime = this.ReadByte();
            s_Data.bySCTime = this.ReadByte();
            s_Data.byTTime = this.ReadByte();
            s_Data.byRTime = this.ReadByte();
            Pad(4);
            s_Data.iCardShape = this.ReadUInt();
            s_Data.iACCount = this.ReadByte();
            for (int i = 0; i < byDownCard.Length; i++)
            {
                byDownCard[i] = this.ReadByte();
            }
            Pad(4);
            // iSurplusTime is the last field and is read after a final Pad(4).
            iSurplusTime = this.ReadInt();
        }
    }
}
