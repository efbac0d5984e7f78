/*
 * Carries a money transfer between two users (MAIN_MONEY, assistant 24) in both directions.
 * PackBody and UnPackBody handle the same fields in the same order, with Pad calls at identical
 * points. Any field added to one method must be added at the same position in the other.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GP_RS_SendOrGetMoney : DataBase
    {
        public int UserID;
        public int destUserID;
        public long i64Money;
        public long i64ActualTransfer;
        public int bTranTax;
        public string szMD5Pass;
        public string szNickName;
        public string szDestNickName;
        public Byte bUseDestID;
        /// <summary>
        /// A body field separate from header.bHandleCode, which the constructor sets to zero.
        /// </summary>
        public int uHandleCode;
        public long i64TranNoFetMon;

        public MSG_GP_RS_SendOrGetMoney()
        {
            header.bMainID = MAIN_ID.MAIN_MONEY;
            header.bAssistantID = 24;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            this.WriteInt(this.UserID);
            this.WriteInt(this.destUserID);
            this.WriteInt64(this.i64Money);
            this.WriteInt64(this.i64ActualTransfer);
            this.WriteInt(this.bTranTax);
            // The password and both nicknames are all written with the PASSWORD_LEN width, the
            // nicknames included.
            this.WriteString(this.szMD5Pass, NetConstDefine.PASSWORD_LEN);
            this.WriteString(this.szNickName, NetConstDefine.PASSWORD_LEN);
            this.WriteString(this.szDestNickName, NetConstDefine.PASSWORD_LEN);
            this.WriteByte(this.bUseDestID);
            // The Pad(4) after the one-byte flag and the Pad(8) before i64TranNoFetMon mirror the
            // two Pad calls in UnPackBody.
            Pad(4);
            this.WriteInt(this.uHandleCode);
            Pad(8);
            this.WriteInt64(i64TranNoFetMon);
        }

        override protected void UnPackBody()
        {
            this.UserID = this.ReadInt();
            this.destUserID = this.ReadInt();
            this.i64Money = this.ReadInt64();
            this.i64ActualTransfer = this.ReadInt64();
            this.bTranTax = this.ReadInt();
            this.szMD5Pass = this.ReadString(NetConstDefine.PASSWORD_LEN);
            this.szNickName = this.ReadString(NetConstDefine.PASSWORD_LEN);
            this.szDestNickName = this.ReadString(NetConstDefine.PASSWORD_LEN);
            this.bUseDestID = this.ReadByte();
            Pad(4);
            this.uHandleCode = this.ReadInt();
            Pad(8);
            this.i64TranNoFetMon = this.ReadInt64();
        }
    }
}
