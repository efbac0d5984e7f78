/*
 * A message with main and assistant IDs of 1 and handle code 0, whose PackBody writes no body
 * fields.
 */
using System.Net.Sockets;




namespace cyteLix.Net
{
    public class ASS_NET_TEST : DataBase
    {
        public ASS_NET_TEST()
        {
            header.bMainID = 1;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }


        protected override void PackBody()
        {

        }
    }
}
