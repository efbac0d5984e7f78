/*
 * Decodes the safe-box opening reply (MAIN_MONEY, assistant 21) into account balances, the
 * secondary password bytes and a TranMonBank block of transfer limits and tax rates. UnPackBody
 * does all the work: it reads each field at a fixed position, with Pad calls between groups, and
 * writes the transfer section into the TranBack object created with the message. Unpacking the
 * same instance twice overwrites TranBack in place rather than replacing it.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GP_RS_OpenSafeBox : DataBase
    {
        public int dwUserID;
        public long i64Bank;
        public long i64Ingot;
        public long i64TLessMoney;
        public int iTMultiple;
        /// <summary>
        /// Sized once to PASSWORD_LEN and filled in place byte by byte, so it keeps the raw bytes,
        /// including any trailing zeros, with no string conversion.
        /// </summary>
        public byte[] szTwoPassword = new Byte[NetConstDefine.PASSWORD_LEN];
        public int nVer;
        public int iIngotToCoinRate;
        public byte IsOpenCommonTran;
        public TranMonBank TranBack = new TranMonBank();

        public MSG_GP_RS_OpenSafeBox()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 21;
            header.bHandleCode = 0;
        }

        /// <summary>
        /// Adds no body fields.
        /// </summary>
        override protected void PackBody()
        {

        }

        override protected void UnPackBody()
        {
            this.dwUserID = ReadInt();
            // A Pad(8) sits between the 4-byte user ID and the first 64-bit amount; dropping it
            // would shift every later field.
            this.Pad(8);
            this.i64Bank = ReadInt64();
            this.i64Ingot = ReadInt64();
            this.i64TLessMoney = ReadInt64();
            this.iTMultiple = ReadInt();

            for (int i = 0; i < NetConstDefine.PASSWORD_LEN; ++i)
            {
                this.szTwoPassword[i] = ReadByte();
            }

            // Padding after the password bytes comes before the version int, and every read after
            // it depends on its position.
            Pad(4);

            this.nVer = ReadInt();
            this.iIngotToCoinRate = ReadInt();
            this.IsOpenCommonTran = ReadByte();
            Pad(8);

            // From here the values go into TranBack; each Pad(8) in this block comes before a
            // 64-bit field that follows a shorter one.
            TranBack.i64FetchTotal = this.ReadInt64();
            TranBack.nFetchNum = this.ReadInt();
            Pad(8);
            TranBack.i64NoFetchTotal = this.ReadInt64();
            TranBack.bFetch = this.ReadByte();
            Pad(8);
            TranBack.i64FetchLimit = this.ReadInt64();
            TranBack.i64TranMaxTax = this.ReadInt64();
            // Six tax rates close the block as 8-byte doubles, read back to back with no padding
            // between them.
            TranBack.nCommToComTax = this.ReadDouble();
            TranBack.nCommToParTax = this.ReadDouble();
            TranBack.nParToComTax = this.ReadDouble();
            TranBack.nParToParTax = this.ReadDouble();
            TranBack.nParToComBackTax = this.ReadDouble();
            TranBack.nParToParBackTax = this.ReadDouble();
        }
    }

    /// <summary>
    /// Holds the transfer quota and tax block; it is filled by MSG_GP_RS_OpenSafeBox.UnPackBody and
    /// has no packing code of its own.
    /// </summary>
    public class TranMonBank
    {
        public long i64FetchTotal;             //已经取道额度
        public int nFetchNum;
        public long i64NoFetchTotal;           //额度
        public byte bFetch;
        public long i64FetchLimit;
        public long i64TranMaxTax;             //交易限额
        public double nCommToComTax;
        public double nCommToParTax;
        public double nParToComTax;
        public double nParToParTax;
        public double nParToComBackTax;
        public double nParToParBackTax;
    }
}
