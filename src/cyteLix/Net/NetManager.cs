using System.Collections.Generic;

namespace cyteLix.Net
{
    /// <summary>
    /// Queues the packets that the socket's I/O thread receives and hands them to the handlers on
    /// the main thread, in the order the handlers were added, until one of them returns true.
    /// </summary>
    public class NetManager
    {
        private List<IHandler> handlers = new List<IHandler>();
        private Queue<NetPacket> packets = new Queue<NetPacket>();

        public NetManager(ClientSocket cs)
        {
        }

        public void AddHandler(IHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>
        /// Called from the I/O thread. The socket reuses its packet, so a copy is queued.
        /// </summary>
        public void AddPacket(NetPacket packet)
        {
            NetPacket copy = new NetPacket(packet);
            lock (packets)
            {
                packets.Enqueue(copy);
            }
        }

        /// <summary>
        /// Hands out the packets queued when it is called; those that arrive meanwhile wait for the
        /// next frame.
        /// </summary>
        public void OnUpdate()
        {
            NetPacket[] queued;
            lock (packets)
            {
                queued = packets.ToArray();
                packets.Clear();
            }
            foreach (NetPacket packet in queued)
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i].Handler(packet))
                    {
                        break;
                    }
                }
            }
        }
    }
}
