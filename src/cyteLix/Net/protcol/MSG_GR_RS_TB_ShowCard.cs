/*
 * Carries one seat's shown hand as main ID 180, assistant ID 53. The body is the seat byte, five
 * card bytes, the shape byte and the player-kind byte, packed and unpacked in that same order.
 */
namespace cyteLix.Net.protcol
{
    /// <summary>
    /// 客户端 告诉服务器端玩家摊牌
    /// </summary>
    public class MSG_GR_RS_TB_ShowCard : DataBase
    {
        public byte byStaiton;
        /// <summary>
        /// Both loops follow this array's length, so resizing it changes how many card bytes are
        /// written and read.
        /// </summary>
        public byte[] byDownCard = new byte[5];
        public byte byShape;
        public byte bIsRealPlayer;// 是否是真实玩家 1真实的玩家2机器人玩家
        public MSG_GR_RS_TB_ShowCard()
        {
            this.header.bMainID = 180u;
            this.header.bAssistantID = 53u;
            this.header.bHandleCode = 0u;
        }

        protected override void PackBody()
        {
            WriteByte(byStaiton);
            for(int i = 0;i<byDownCard.Length;++i)
            {
                WriteByte(byDownCard[i]);
            }
            WriteByte(byShape);
            WriteByte(bIsRealPlayer);
        }

        protected override void UnPackBody()
        {
            this.byStaiton = this.ReadByte();
            for (int i = 0; i < byDownCard.Length; ++i)
            {
                this.byDownCard[i] = this.ReadByte();
            }
            this.byShape = this.ReadByte();
            this.bIsRealPlayer = this.ReadByte();
        }

    }
}
