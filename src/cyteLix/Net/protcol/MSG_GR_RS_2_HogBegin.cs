/*
 * Carries the hog-begin game message (main ID 180, assistant 55) in both directions. PackBody and
 * UnPackBody handle the same fields, with Pad calls at the same points.
 */
using System;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_RS_2_HogBegin : DataBase
    {
        public Byte bDeskStation;				//玩家位置
        public int iValue;					    //号码
        public Byte bCallScoreflag;             //true 正常状态   flase 倒计时状态
        public Byte bPlayer;						//玩家

        public MSG_GR_RS_2_HogBegin()
        {
            header.bMainID = 180;
            header.bAssistantID = 55;
            header.bHandleCode = 0;
        }

        override protected void PackBody()
        {
            WriteByte(this.bDeskStation);
            // Pad(4) separates the seat byte from the int value, and another Pad(4) follows the
            // two trailing bytes; UnPackBody does the same in the same places.
            Pad(4);
            WriteInt(this.iValue);
            WriteByte(bCallScoreflag);
            WriteByte(bPlayer);
            Pad(4);
        }

        override protected void UnPackBody()
        {
            this.bDeskStation = ReadByte();
            this.Pad(4);
            this.iValue = ReadInt();
            this.bCallScoreflag = ReadByte();
            this.bPlayer = ReadByte();
            this.Pad(4);
        }


    }
}
