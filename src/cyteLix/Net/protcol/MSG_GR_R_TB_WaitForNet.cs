/*
 * Decodes the table state message into two parts. BData holds the game station, two ints and
 * per-seat arrays for six seats. InitData holds the base note, four time bytes, a card shape value
 * and a count byte. Pad calls sit between fields of different sizes and must match the sender's
 * layout. MSG_GR_R_TB_WaitForShowCard reads the same two parts in the same order, so a change to
 * one reading must be made in both.
 */
using cyteLix.Net;
using UnityEngine;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Each per-seat array has six entries. The UnPackBody methods fill them with fixed loops of 6,
    /// not by array length.
    /// </summary>
    public class BData
    {
        public byte bGameStation;
        public int iRBPoint;
        public int iRPublish;
        public byte[] bIsInGame = new byte[6];
        public byte[] bHaveBaiPai = new byte[6];
        public byte[] bIsAuto = new byte[6];
        public int[] bIsSuper = new int[6];
    }

    /// <summary>
    /// Timing and rule fields read after BData. MSG_GR_R_TB_WaitForShowCard also fills two of
    /// these.
    /// </summary>
    public class InitData
    {
        public int iBaseNote;
        public byte byBTime;
        public byte bySCTime;
        public byte byTTime;
        public byte byRTime;
        public uint iCardShape;
        public byte iACCount;
    }

    public class MSG_GR_R_TB_WaitForNet :DataBase
    {
        public BData bData = new BData();
        public InitData initData = new InitData();


        public MSG_GR_R_TB_WaitForNet()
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
            initData.iCardShape =this.ReadUInt();
            initData.iACCount = this.ReadByte();
        }
    }
}
