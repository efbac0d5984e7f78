/*
 * Keeps one TCP connection to a server and turns its byte stream into messages for NetManager.
 * Connect starts an asynchronous connect, and ConnectionCallback then starts a receive loop that
 * reuses one NetPacket. The loop reads the 20-byte header in ReceiveHeader and the body in
 * ReceiveBody, hands each whole message to NetManager.AddPacket, then starts the next header read.
 * These callbacks run on socket worker threads, not on Unity's main thread, and they share the
 * socket and connectStatus fields with callers. Failures clear connectStatus and raise
 * DisconnectEvent with a text naming the failing step. SendPro writes each packed message with its
 * own asynchronous write.
 */
using System;
using System.IO;
using cyteLix.Net.protcol;
using UnityEngine;
using System.Net.Sockets;
using System.Net;


namespace cyteLix.Net
{
    public class ClientSocket
    {
        /// <summary>
        /// Handlers get a text naming the step that failed, followed by the exception text.
        /// </summary>
        public delegate void delegateHandler(string str);
        //客户端断线
        public event delegateHandler DisconnectEvent;
       
        /// <summary>
        /// Each Connect replaces this socket. Receive callbacks compare their packet's socket with
        /// it to tell the current connection from an old one.
        /// </summary>
        public Socket socket;
        /// <summary>
        /// SendPro stamps this into header.bReserve of every message it sends.
        /// </summary>
        public int m_iCheckCode;
        public NetManager netManager;

        /// <summary>
        /// Set true after a connect and after each header read. CloseConnect or a failed receive
        /// clears it, and its value decides whether a receive failure is reported.
        /// </summary>
        public bool connectStatus = false;//false未连接 true 已连接

        public ClientSocket()
        {
            netManager = new NetManager(this);
        }

        /// <summary>
        /// IPAddress.Parse runs outside the try, so a malformed address throws to the caller.
        /// Errors while creating the socket or starting the connect are swallowed without an event.
        /// The socket is created for InterNetwork, so only IPv4 endpoints can connect. A connect
        /// that fails later is reported from ConnectionCallback.
        /// </summary>
        public void Connect(string ip, int port)
        {
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.BeginConnect(endPoint, ConnectionCallback, socket);
            }
            catch (Exception)
            {
            }
        }

        public void CloseConnect()
        {
            // Cleared first, so the receive loop that this close ends reports nothing, and even if
            // Close throws, for example when no socket exists yet.
            connectStatus = false;
            try
            {
                socket.Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The socket travels in AsyncState, so this callback works on the socket that began the
        /// connect, even if Connect has since replaced the field. A fresh NetPacket starts the loop
        /// and is reused for every message on this connection.
        /// </summary>
        void ConnectionCallback(IAsyncResult ar)
        {
            Socket handler = (Socket)ar.AsyncState;
            try
            {
                handler.EndConnect(ar);

                connectStatus = true;

                NetPacket packet = new NetPacket();
                packet.socket = handler;
                handler.BeginReceive(packet.bytes, 0, NetPacket.HEAD_LEN, SocketFlags.None, ReceiveHeader, packet);
            }
            catch (Exception ex)
            {
                connectStatus = false;
                if (this.DisconnectEvent != null)
                {
                    DisconnectEvent("Connect回调函数异常-" + ex.ToString());
                }
            }
        }

        void ReceiveHeader(IAsyncResult ar)
        {

            NetPacket packet = (NetPacket)ar.AsyncState;
            try
            {

                int iReadCount = packet.socket.EndReceive(ar);
                // Zero bytes means the peer closed: reported below as a disconnect.
                if (iReadCount < 1)
                {
                    throw new EndOfStreamException();
                }

                connectStatus = true;

                packet.readLength += iReadCount;
                // EndReceive may return fewer bytes than asked for, so the next read continues at
                // readLength for the rest. Example: if 12 of 20 header bytes arrive, 8 more are
                // requested at offset 12.
                if (packet.readLength < NetPacket.HEAD_LEN)
                {
                    packet.socket.BeginReceive(packet.bytes, packet.readLength, NetPacket.HEAD_LEN - packet.readLength, SocketFlags.None, ReceiveHeader, packet);
                }
                else
                {
                    packet.getHeader();
                    // bodyLength is uMessageSize minus 20 and must be 0..2044 to fit the buffer. A
                    // size of 20 means no body.
                    if (packet.bodyLength < 0 || packet.bodyLength > NetPacket.MAX_SEND_SIZE)
                    {
                        throw new InvalidDataException("消息长度无效-" + packet.header.uMessageSize);
                    }
                    // A header-only message is passed on at once, and the same buffer reads the
                    // next header from offset 0.
                    if (packet.bodyLength == 0)
                    {
                        netManager.AddPacket(packet);
                        packet.Reset();
                        packet.socket.BeginReceive(packet.bytes, 0, NetPacket.HEAD_LEN, SocketFlags.None, ReceiveHeader, packet);
                    }
                    else
                    {
                        // readLength now counts body bytes only. The body lands at offset
                        // HEAD_LEN, right after the header in the same buffer.
                        packet.readLength = 0;
                        packet.socket.BeginReceive(packet.bytes, NetPacket.HEAD_LEN, packet.bodyLength, SocketFlags.None, ReceiveBody, packet);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, a closed or reset connection or the length check above, ends the
                // loop because no new receive is started. A socket that CloseConnect closed, or that
                // Connect has since replaced, ends quietly.
                packet.socket.Close();
                if (packet.socket != socket || !connectStatus)
                {
                    return;
                }
                connectStatus = false;
                if (this.DisconnectEvent != null)
                {
                    DisconnectEvent("读取消息头失败-" + ex.ToString());
                }

            }
        }

        /// <summary>
        /// Reads until bodyLength body bytes have arrived, then hands the whole message on and
        /// returns to ReceiveHeader. Example: with bodyLength 100 and 60 bytes read, the next read
        /// asks for 40 bytes at offset 80. Failures follow the same rules as in ReceiveHeader.
        /// </summary>
        void ReceiveBody(IAsyncResult ar)
        {

            NetPacket packet = (NetPacket)ar.AsyncState;
            try
            {

                int iReadCount = packet.socket.EndReceive(ar);
                if (iReadCount < 1)
                {
                    throw new EndOfStreamException();
                }
                packet.readLength += iReadCount;
                if (packet.readLength < packet.bodyLength)
                {
                    packet.socket.BeginReceive(packet.bytes, NetPacket.HEAD_LEN + packet.readLength, packet.bodyLength - packet.readLength, SocketFlags.None, ReceiveBody, packet);
                }
                else
                {

                    netManager.AddPacket(packet);
                    packet.Reset();
                    packet.socket.BeginReceive(packet.bytes, 0, NetPacket.HEAD_LEN, SocketFlags.None, ReceiveHeader, packet);
                }
            }
            catch (Exception ex)
            {
                packet.socket.Close();
                if (packet.socket != socket || !connectStatus)
                {
                    return;
                }
                connectStatus = false;
                if (this.DisconnectEvent != null)
                {
                    DisconnectEvent("读取消息体失败-" + ex.ToString());
                }

            }
        }

        /// <summary>
        /// bReserve is set before Pack so that the packed bytes carry the check code. The write
        /// sends the first header.uMessageSize bytes of pro.bytes. A SocketException is swallowed
        /// without an event. Other errors, such as a null socket failing the lock, raise
        /// DisconnectEvent. connectStatus is not changed here.
        /// </summary>
        public void SendPro(DataBase pro)
        {
            pro.header.bReserve = (uint)m_iCheckCode;
            pro.Pack();
            try
            {
                // The lock stops sends on different threads from setting up their writes on this
                // socket at the same time.
                lock (socket)
                {
                    // A NetworkStream built this way does not own the socket, so closing it in
                    // SendCallback leaves the connection open.
                    NetworkStream tcpStream = new NetworkStream(socket);
                    if (tcpStream.CanWrite)
                    {
                        tcpStream.BeginWrite(pro.bytes, 0, (int)pro.header.uMessageSize, SendCallback, tcpStream);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (Exception ex)
            {
                if (this.DisconnectEvent != null)
                {
                    DisconnectEvent("发送数据包失败-" + ex.ToString());
                }

            }
        }


        /// <summary>
        /// Ends the write and closes the per-send stream. A failure is reported but leaves
        /// connectStatus and the receive loop as they are.
        /// </summary>
        void SendCallback(IAsyncResult ar)
        {
            NetworkStream tcpStream = (NetworkStream)ar.AsyncState;
            try
            {
                tcpStream.EndWrite(ar);
                tcpStream.Flush();
                tcpStream.Close();
            }
            catch (Exception ex)
            {
                if (this.DisconnectEvent != null)
                {
                    DisconnectEvent("SendPro回调函数-" + ex.ToString());
                }

            }
        }
    }
}
