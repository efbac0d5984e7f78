/*
 * A bare protocol client for tests. It registers itself as its socket's packet handler, connects
 * to a local port and waits for the connect-success packet. Handler records every packet and, on
 * connect success, sets the socket's check code from the packet's value. Wait pumps the net
 * manager on each poll and returns the first recorded packet with the given ids.
 */
using System.Collections.Generic;
using cyteLix.Net;
using cyteLix.Net.protcol;

namespace GameTests
{
    /// <summary>A second connection to a server, made with the client's own socket, without any scene.</summary>
    class RawClient : IHandler
    {
        public readonly ClientSocket cs = new ClientSocket();
        public readonly List<NetPacket> packets = new List<NetPacket>();

        public RawClient(int port)
        {
            cs.netManager.AddHandler(this);
            cs.Connect("127.0.0.1", port);
            Wait(1, 3);
        }

        public NetPacket Wait(uint main, uint assistant)
        {
            NetPacket found = null;
            World.Until(() =>
            {
                cs.netManager.OnUpdate();
                // Find returns the earliest match, so an older packet with the same ids also
                // satisfies later waits.
                found = packets.Find(p => p.header.bMainID == main && p.header.bAssistantID == assistant);
                return found != null;
            }, "packet " + main + "/" + assistant);
            return found;
        }

        public bool Handler(NetPacket packet)
        {
            if (packet.header.bMainID == 1 && packet.header.bAssistantID == 3)
            {
                MSG_GRP_RS_ConnectSuccess pro = new MSG_GRP_RS_ConnectSuccess();
                pro.UnPack(packet.bytes);
                cs.m_iCheckCode = (int)((pro.i64CheckCode - 19830408L) / 17L);
            }
            packets.Add(packet);
            return true;
        }
    }
}
