using System.Collections.Generic;

namespace cyteLix.Net
{
    /// <summary>
    /// Queues the packets that the socket's I/O thread receives and hands them to the handlers on
    /// the main thread, in the order the handlers were added, until one of them returns true.
    /// </summary>
    public class NetManager
    {
        public ClientSocket cs;
        private List<IHandler> handlers = new List<IHandler>();
        private Queue<NetPacket> packets = new Queue<NetPacket>();

        public NetManager(ClientSocket cs)
        {
            this.cs = cs;
        }

        public void AddHandler(IHandler handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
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

        public void OnUpdate()
        {
            while (true)
            {
                NetPacket packet;
                lock (packets)
                {
                    if (packets.Count == 0)
                    {
                        return;
                    }
                    packet = packets.Dequeue();
                }
                IHandler[] current;
                lock (handlers)
                {
                    current = handlers.ToArray();
                }
                foreach (IHandler handler in current)
                {
                    if (handler.Handler(packet))
                    {
                        break;
                    }
                }
            }
        }
    }
}
