/*
 * Carries a seat number and a one-byte setting as a message with main ID 180 and assistant ID 66.
 * PackBody and UnPackBody handle the two bytes in the same order, so the layout reads back as it
 * was written.
 */
using cyteLix.Net;
using UnityEngine;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_RS_TB_Col :DataBase
    {
        public byte bDeskStation;
        public byte bAutoCard;// 1开启自动2托管开3关闭自动4关闭托管

        public MSG_GR_RS_TB_Col() : base()
        {
            this.header.bMainID = 180u;
            this.header.bAssistantID = 66u;
            this.header.bHandleCode = 0u;
        }

        protected override void PackBody()
        {
            this.WriteByte(bDeskStation);
            this.WriteByte(bAutoCard);
        }

        protected override void UnPackBody()
        {
            this.bDeskStation = ReadByte();
            this.bAutoCard = ReadByte();
        }
    }
}
