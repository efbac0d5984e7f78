/*
 * Holds one received message in a fixed 2064-byte buffer: a 20-byte header followed by at most
 * 2044 body bytes. ClientSocket fills bytes and tracks readLength and bodyLength, calls getHeader
 * once the header is in, and calls Reset between messages. getHeader decodes five unsigned 32-bit
 * fields in order.
 */
using System;
using cyteLix.Net.protcol;
using UnityEngine;
using System.Net.Sockets;

namespace cyteLix.Net
{
    public class NetPacket
    {
        public byte[] bytes { get; set; }

        /// <summary>
        /// Bytes read so far of the part being received: first the header, then the body after
        /// ClientSocket sets this to 0.
        /// </summary>
        public int readLength { get; set; }

        /// <summary>
        /// Set by getHeader and cleared by Reset.
        /// </summary>
        public int bodyLength { get; set; }

        public const int HEAD_LEN = 20;
        public const int MAX_SEND_SIZE = 2044;

        public Socket socket;
        /// <summary>
        /// Read cursor for readUInt; getHeader sets it to 0 before decoding.
        /// </summary>
        private int ipos;
        public Header header = new Header();

        public NetPacket()
        {
            readLength = 0;
            bytes = new byte[HEAD_LEN + MAX_SEND_SIZE];
        }
        /// <summary>
        /// Copies the header fields, the lengths and the whole buffer into a new array, so later
        /// reads into np leave the copy unchanged. The socket reference is shared.
        /// </summary>
        public NetPacket(NetPacket np)
        {
            this.header.uMessageSize = np.header.uMessageSize;
            this.header.bMainID = np.header.bMainID;
            this.header.bAssistantID = np.header.bAssistantID;
            this.header.bHandleCode = np.header.bHandleCode;
            this.header.bReserve = np.header.bReserve;
            socket = np.socket;
            bytes = new byte[HEAD_LEN + MAX_SEND_SIZE];
            Array.Copy(np.bytes, bytes, HEAD_LEN + MAX_SEND_SIZE);
            readLength = np.readLength;
            bodyLength = np.bodyLength;
            ipos = np.ipos;
        }

        /// <summary>
        /// Reads four bytes at ipos as a little-endian value and advances ipos by 4. On a
        /// big-endian host the bytes are reversed, so the result is the same everywhere. Example:
        /// bytes 14 00 00 00 give 20.
        /// </summary>
        protected uint readUInt()
        {
            byte[] tmpBytes = new byte[4];
            Array.Copy(bytes, ipos, tmpBytes, 0, 4);
            ipos = ipos + 4;
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(tmpBytes);
            }
            return BitConverter.ToUInt32(tmpBytes, 0);
        }
        /// <summary>
        /// Only the counters are cleared. The buffer and header keep the previous message until
        /// they are overwritten.
        /// </summary>
        public void Reset()
        {
            readLength = 0;
            bodyLength = 0;
        }
        public void getHeader()
        {
            ipos = 0;
            header.uMessageSize = this.readUInt();
            header.bMainID = this.readUInt();
            header.bAssistantID = this.readUInt();
            header.bHandleCode = this.readUInt();
            header.bReserve = this.readUInt();
            // uMessageSize includes the header. Example: 100 gives an 80-byte body and 20 gives 0.
            // Anything under 20 gives a negative length, which ReceiveHeader rejects.
            bodyLength = (int)header.uMessageSize - HEAD_LEN;
        }

    }
}
