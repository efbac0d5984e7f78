// Part of the plain stand-in for the game's servers (see Program.cs). A message on the wire, read
// and written with the client's own DataBase rules: the 20-byte header, fields aligned from the
// body's start, fixed-width GB2312 strings.
using System;
using cyteLix.Net;

namespace GameServer
{
    public class Wire : DataBase
    {
        readonly Action<Wire> body;

        public Wire() { }

        public Wire(uint main, uint assistant, uint handle, Action<Wire> body)
        {
            header.bMainID = main;
            header.bAssistantID = assistant;
            header.bHandleCode = handle;
            this.body = body;
        }

        public static Wire Read(byte[] packet)
        {
            Wire w = new Wire();
            w.UnPack(packet);
            return w;
        }

        protected override void PackBody()
        {
            if (body != null) body(this);
        }

        public Wire Int(int v) { WriteInt(v); return this; }
        public Wire UInt(uint v) { WriteUInt(v); return this; }
        public Wire Long(long v) { WriteInt64(v); return this; }
        public Wire Short(short v) { WriteInt16(v); return this; }
        public Wire Byte(byte v) { WriteByte(v); return this; }
        public Wire Float(float v) { WriteFloat(v); return this; }
        public Wire Double(double v) { WriteDouble(v); return this; }
        public Wire Str(string s, int width) { WriteString(s ?? string.Empty, width); return this; }
        public Wire Align(int mod) { Pad(mod); return this; }
        public Wire At(int pos) { SkipTo(pos); return this; }

        public int Int() { return ReadInt(); }
        public uint UInt() { return ReadUInt(); }
        public long Long() { return ReadInt64(); }
        public short Short() { return ReadInt16(); }
        public byte Byte() { return ReadByte(); }
        public float Float() { return ReadFloat(); }
        public string Str(int width) { return ReadString(width); }
        public Wire Skip(int mod) { Pad(mod); return this; }
    }
}
