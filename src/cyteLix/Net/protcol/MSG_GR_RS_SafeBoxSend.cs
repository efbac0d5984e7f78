/*
 * Encodes and decodes one message carrying a source and target user id, two 64-bit amounts, a fee
 * int, three fixed byte arrays, a flag byte and a handle code. PackBody and UnPackBody walk
 * exactly the same sequence, padding included, so one class serves both directions.
 */
using System;
namespace cyteLix.Net.protcol
{
    public class MSG_GR_RS_SafeBoxSend : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
            WriteInt(UserID);
            WriteInt(destUserID);//4
            WriteInt64(i64Money);//8
            WriteInt64(i64ActualTransfer);//8
            WriteInt(bTranTax);//4
            // Each array is copied one byte per element using its own Length. Replacing an array
            // with one of a different size shifts every later field, so keep them at PASSWORD_LEN,
            // 50 and 50.
            for (int i =0;i<szMD5Pass.Length;i++)//50
            {
                WriteByte(szMD5Pass[i]);
            }
           
            for(int i=0;i<szNickName.Length;i++)//50
            {
                WriteByte(szNickName[i]);
            }
            for (int i = 0; i < szDestNickName.Length; i++)//50
            {
                WriteByte(szDestNickName[i]);
            }
            
            WriteByte(bUseDestID);//1
            // Pad(4) and Pad(8) sit at the same points in UnPackBody. Moving one without the other
            // misaligns uHandleCode and i64TranNoFetMon.
            Pad(4);
            WriteUInt(uHandleCode);
            Pad(8);
            WriteInt64(i64TranNoFetMon);//8

        }
        protected override void UnPackBody()
        {
            UserID = ReadInt();
            destUserID = ReadInt();
            i64Money = ReadInt64();
            i64ActualTransfer = ReadInt64();
            bTranTax = ReadInt();
            for (int i = 0; i < szMD5Pass.Length; i++)//50
            {
                szMD5Pass[i] = ReadByte();
            }

            for (int i = 0; i < szNickName.Length; i++)//50
            {
                szNickName[i] = ReadByte();
            }
            for (int i = 0; i < szDestNickName.Length; i++)//50
            {
                szDestNickName[i] = ReadByte();
            }

            bUseDestID = ReadByte();//1
            Pad(4);
            uHandleCode = ReadUInt();
            Pad(8);
            i64TranNoFetMon = ReadInt64();//8
        }
        #endregion
        #region Methods

        public MSG_GR_RS_SafeBoxSend()
        {
            // Main ID 107 and assistant ID 6 identify this message.
            header.bMainID = 107;
            header.bAssistantID = 6;
            header.bHandleCode = 0;
        }


        #endregion
        #region Members
        public int UserID;//用户 ID
        public int destUserID;//目标用户 ID
        public Int64 i64Money;//操作金额
        public Int64 i64ActualTransfer;//实际到账
        public int bTranTax;//服务费
        public byte[] szMD5Pass = new byte[NetConstDefine.PASSWORD_LEN];//MD5加密密码
        public byte[] szNickName = new byte[50];//此用户昵称
        public byte[] szDestNickName = new byte[50];//目标用户昵称
        public byte bUseDestID;//是否使用目标用户 ID
        public uint uHandleCode;//数据包处理代码
        public Int64 i64TranNoFetMon;//交易额度
        #endregion
        #region Statics
        #endregion
    }
}
