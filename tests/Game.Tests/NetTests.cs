/*
 * Tests the client networking layer directly against a raw TcpListener on a free loopback port,
 * with no game server: the test plays the peer. Every packet has a 20-byte header of five uint
 * fields in BitConverter order (size, main id, assistant id, handle code, reserve), and size
 * counts the header too. Message classes are checked byte by byte for Pack and UnPack, and
 * ClientSocket is fed split, joined, oversized and cut-off data. GameHall is checked for the
 * reserve value it puts on headers after the connect handshake. Handlers get packets only when
 * NetManager.OnUpdate is called, so the tests either pump it through Wait or let World run frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using cyteLix.Net;
using cyteLix.Net.protcol;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class NetTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, which Port reads back once Start has run.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public NetTests()
        {
            // World is reset both when the test class is built and when it is disposed, so each
            // test starts and ends with a clean engine state.
            World.Reset();
            listener.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            World.Reset();
        }

        int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        static byte[] Header(uint size, uint main, uint assistant, uint handle, uint reserve)
        {
            // BinaryWriter writes each uint as four little-endian bytes, exactly 20 bytes in all.
            // size is the whole packet length, so a header followed by n body bytes passes 20 + n.
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write(size); w.Write(main); w.Write(assistant); w.Write(handle); w.Write(reserve);
            return m.ToArray();
        }

        static uint[] ReadHeader(NetworkStream s)
        {
            byte[] b = new byte[20];
            int got = 0;
            while (got < 20) got += s.Read(b, got, 20 - got);
            uint[] h = new uint[5];
            for (int i = 0; i < 5; i++) h[i] = BitConverter.ToUInt32(b, i * 4);
            // A size of exactly 20 gives an empty body, and nothing more is read.
            byte[] body = new byte[h[0] - 20];
            got = 0;
            while (got < body.Length) got += s.Read(body, got, body.Length - got);
            return h;
        }

        static void Wait(Func<bool> condition, Action step)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                step();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Handler writes its name into the shared log, keeps the packet and the id of the thread
        /// it ran on, and returns the result fixed at construction. The order of names in the
        /// shared log shows which handlers a packet reached.
        /// </summary>
        class Recorder : IHandler
        {
            public readonly string name;
            readonly bool result;
            readonly List<string> log;
            public readonly List<NetPacket> packets = new List<NetPacket>();
            public int thread;
            public Recorder(string name, bool result, List<string> log) { this.name = name; this.result = result; this.log = log; }
            public bool Handler(NetPacket packet)
            {
                log.Add(name);
                packets.Add(packet);
                thread = Thread.CurrentThread.ManagedThreadId;
                return result;
            }
        }

        [Fact]
        public void MessagePacksToItsLayoutAndUnpacksBack()
        {
            MSG_GP_RS_SendOrGetMoney pro = new MSG_GP_RS_SendOrGetMoney();
            pro.UserID = 7;
            pro.destUserID = 9;
            pro.i64Money = 5000000000L;
            // Text longer than its field is cut before the field's last byte; a null one is written empty.
            pro.szMD5Pass = new string('a', 60);
            pro.szNickName = "玩家";
            pro.szDestNickName = null;
            pro.bUseDestID = 1;
            pro.uHandleCode = 3;
            pro.i64TranNoFetMon = -2;
            pro.header.bReserve = 44;
            pro.Pack();

            byte[] b = pro.bytes;
            // The 8-byte money is aligned from the body's start (offset 20), so it sits at 28.
            Assert.Equal(212u, BitConverter.ToUInt32(b, 0));
            Assert.Equal(121u, BitConverter.ToUInt32(b, 4));
            Assert.Equal(24u, BitConverter.ToUInt32(b, 8));
            // The reserve is the fifth header field, at 16, and is copied from header.bReserve.
            Assert.Equal(44u, BitConverter.ToUInt32(b, 16));
            Assert.Equal(7, BitConverter.ToInt32(b, 20));
            Assert.Equal(5000000000L, BitConverter.ToInt64(b, 28));
            // Fixed-width GB2312 strings: 50 bytes each, NUL-padded.
            Assert.Equal((byte)'a', b[96]);
            // b[97] is the NUL the 60-character pass is cut to leave.
            Assert.Equal(0, b[97]);
            // The nickname field begins right after, at 98. The destination nickname begins at
            // 148, and the null destination name leaves its field all zero.
            Assert.Equal(new byte[] { 0xCD, 0xE6, 0xBC, 0xD2, 0 }, new[] { b[98], b[99], b[100], b[101], b[102] });
            // bUseDestID is one byte at 198. uHandleCode then starts at 200, the next 4-byte
            // boundary, and i64TranNoFetMon starts at 204, which is 184 bytes into the body and a
            // multiple of 8.
            Assert.Equal(1, b[198]);
            Assert.Equal(3, BitConverter.ToInt32(b, 200));
            Assert.Equal(-2L, BitConverter.ToInt64(b, 204));

            // An empty text field reads empty, whatever follows its leading NUL.
            b[150] = (byte)'x';
            MSG_GP_RS_SendOrGetMoney back = new MSG_GP_RS_SendOrGetMoney();
            // UnPack reads the header too, so the size field survives the round trip.
            back.UnPack(b);
            Assert.Equal(string.Empty, back.szDestNickName);
            Assert.Equal(212u, back.header.uMessageSize);
            Assert.Equal(9, back.destUserID);
            Assert.Equal(5000000000L, back.i64Money);
            Assert.Equal("玩家", back.szNickName);
            Assert.Equal(3, back.uHandleCode);
            Assert.Equal(-2L, back.i64TranNoFetMon);
        }

        [Fact]
        public void SplitPacketReachesHandlersInOrderOnTheCallingThread()
        {
            ClientSocket cs = new ClientSocket();
            List<string> log = new List<string>();
            // first returns false and passes the packet on. second returns true and ends the
            // chain, so third never sees a packet.
            Recorder first = new Recorder("first", false, log), second = new Recorder("second", true, log), third = new Recorder("third", true, log);
            cs.netManager.AddHandler(first);
            cs.netManager.AddHandler(second);
            cs.netManager.AddHandler(third);
            cs.Connect("127.0.0.1", Port);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                peer.NoDelay = true;
                NetworkStream s = peer.GetStream();
                // The header announces 24 bytes, so 4 body bytes are still owed.
                s.Write(Header(24, 9, 7, 5, 0), 0, 20);
                // The header alone is no packet: nothing is handed out until its body follows.
                for (int i = 0; i < 50; i++) { cs.netManager.OnUpdate(); Thread.Sleep(1); }
                Assert.Empty(log);
                s.Write(new byte[] { 1, 2, 3, 4 }, 0, 4);
                // Wait pumps OnUpdate on this thread until the first packet is handed out.
                Wait(() => log.Count > 0, cs.netManager.OnUpdate);
                // Two packets back to back, read into the socket's one buffer, arrive whole and distinct.
                byte[] two = Header(21, 8, 1, 0, 0).Concat(new byte[] { 10 }).Concat(Header(21, 8, 2, 0, 0)).Concat(new byte[] { 20 }).ToArray();
                // Each of the two packets is 21 bytes: a header plus one body byte.
                s.Write(two, 0, two.Length);
                // second.packets reaches 3 once both joined packets are through, after the split
                // one.
                Wait(() => second.packets.Count == 3, cs.netManager.OnUpdate);
            }
            // Every one of the three packets went to first and then to second, and never to third.
            Assert.Equal(new[] { "first", "second", "first", "second", "first", "second" }, log);
            Assert.Equal(new uint[] { 1, 2 }, second.packets.Skip(1).Select(q => q.header.bAssistantID));
            // The body starts at bytes[20], so the one-byte bodies read back as 10 and 20.
            Assert.Equal(new byte[] { 10, 20 }, second.packets.Skip(1).Select(q => q.bytes[20]));
            NetPacket p = second.packets[0];
            Assert.Equal(9u, p.header.bMainID);
            Assert.Equal(7u, p.header.bAssistantID);
            Assert.Equal(5u, p.header.bHandleCode);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { p.bytes[20], p.bytes[21], p.bytes[22], p.bytes[23] });
            // Handlers ran on the test thread, the one that called OnUpdate, and not on a socket
            // thread.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, second.thread);
        }

        [Fact]
        public void OversizedBodyOrALostPeerRaisesDisconnect()
        {
            // An oversized body, a peer that closes before a header or inside a body, and a reset.
            byte[][] sent = { Header(20 + 2045, 1, 1, 0, 0), new byte[0], Header(30, 1, 1, 0, 0).Concat(new byte[3]).ToArray(), new byte[0] };
            // Cases 0, 1 and 3 expect the same reason text. Case 2, cut off inside a body, expects
            // a different one.
            string[] expected = { "读取消息头失败", "读取消息头失败", "读取消息体失败", "读取消息头失败" };
            for (int i = 0; i < sent.Length; i++)
            {
                ClientSocket cs = new ClientSocket();
                string reason = null;
                // Each case uses a fresh ClientSocket and keeps the reason passed to
                // DisconnectEvent for the check.
                cs.DisconnectEvent += s => reason = s;
                cs.Connect("127.0.0.1", Port);
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    // Data is sent only after the socket reports that it is connected.
                    Wait(() => cs.connectStatus, () => { });
                    peer.GetStream().Write(sent[i], 0, sent[i].Length);
                    // Linger on with a zero timeout makes Close send a TCP reset instead of a
                    // normal close.
                    if (i == 3) peer.LingerState = new LingerOption(true, 0);
                    // Case 0 leaves the peer open: the announced body of 2045 bytes alone makes
                    // the client disconnect.
                    if (i > 0) peer.Close();
                    Wait(() => reason != null, () => { });
                }
                Assert.Contains(expected[i], reason);
                // Every case leaves connectStatus false.
                Assert.False(cs.connectStatus);
            }
        }

        [Fact]
        public void HallSignsEveryHeaderAfterConnectAndAnswersEcho()
        {
            // One frame runs after AddComponent and before any connect.
            GameObject go = new GameObject("GameHall(Clone)");
            GameHall hall = go.AddComponent<GameHall>();
            World.Frames(1);
            // Login is sent from the connect-success event, so it goes out after the handshake
            // packet written below.
            hall.connectSuccessEvent += () => hall.Login("player1", "secret", string.Empty);
            hall.ConnectToServer("127.0.0.1", Port);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                NetworkStream s = peer.GetStream();
                byte[] body = new byte[16];
                // The handshake body is 16 bytes, with a long at offset 8 built from 12345. After
                // reading it, the hall puts 12345 in the reserve field of everything it sends.
                BitConverter.GetBytes(19830408L + 17L * 12345).CopyTo(body, 8);
                s.Write(Header(36, 1, 3, 0, 0), 0, 20);
                s.Write(body, 0, 16);

                uint[] login = null;
                // ReadHeader blocks, so it runs on its own thread while World.Until keeps frames
                // running on this one.
                Thread reader = new Thread(() => login = ReadHeader(s));
                reader.Start();
                World.Until(() => login != null, "the login request");
                // The login request carries main id 100, assistant id 1 and the reserve 12345.
                Assert.Equal(100u, login[1]);
                Assert.Equal(1u, login[2]);
                Assert.Equal(12345u, login[4]);
                Assert.True(UserInfo.isConnect);

                // A bare header with ids 1 and 1 is an echo from the peer. The client answers with
                // the same size and ids and its own reserve.
                s.Write(Header(20, 1, 1, 0, 0), 0, 20);
                uint[] echo = null;
                reader = new Thread(() => echo = ReadHeader(s));
                reader.Start();
                World.Until(() => echo != null, "the echo reply");
                Assert.Equal(new uint[] { 20, 1, 1, 0, 12345 }, echo);
            }
        }
    }
}
