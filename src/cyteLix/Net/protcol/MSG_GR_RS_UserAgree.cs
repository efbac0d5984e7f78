/*
 * Three single bytes, desk number, seat and agreement flag, are written and read in the same
 * order, so one class encodes and decodes the message. The constructor tags it with main ID 180
 * and assistant ID 1.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_RS_UserAgree : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
            WriteByte(bDeskNO);
            WriteByte(bDeskStation);
            WriteByte(bAgreeGame);
        }

        protected override void UnPackBody()
        {
            bDeskNO = ReadByte();
            bDeskStation = ReadByte();
            bAgreeGame = ReadByte();

        }
        #endregion
        #region Methods
       
        public MSG_GR_RS_UserAgree()
        {
            header.bMainID = 180;
            header.bAssistantID = 1;
            header.bHandleCode = 0;

        }

        #endregion
        #region Members
        public byte bDeskNO;//游戏桌号
        public byte bDeskStation;//游戏座位
        public byte bAgreeGame;//是否同意游戏

        #endregion
        #region Statics
        #endregion
    }
}
