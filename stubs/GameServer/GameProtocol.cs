// Plain stand-in for the game's servers: the game server's side of the TCP protocol that the client's
// cs_encode_packet writes and cs_decode_packet reads. Not the game's server: a small replacement so that
// the client's own code can run.
//   client → server: a 4-byte header, then the little-endian body. The header hides the packet id and the
//     frame's total size (header included): n counts the connection's packets from 1,
//     r = (n & 15) * 2 + 1, x = id | (size << 16), h = rotl32(x, r) + r, bytes [h>>8, h>>24, h, h>>16].
//   server → client: u16 total size (header included), u16 packet id, then the body.
//   Body values: u8/u16/u32/u64 little-endian, strings as a u8 length and UTF-8 bytes (empty: length 0),
//   long strings as a u32 length, binary blocks as a u16 length.
// the packet ids are the game's own: ZM_CPID (client → server) and ZM_SPID (server → client)
global using Cid = ZM_CPID;
global using Sid = ZM_SPID;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZM.GameServer
{
    /// <summary>The client's frame header.</summary>
    public static class ClientFrame
    {
        public const int HeaderSize = 4;
        /// <summary>The encoder's largest frame (cs_encode_packet.Encode refuses bigger ones).</summary>
        public const int MaxSize = 7168;

        /// <summary>Reads the header of the connection's <paramref name="counter"/>-th packet (from 1):
        /// false if it doesn't give a packet id and size the client can have written.</summary>
        public static bool ReadHeader(byte[] buffer, int offset, uint counter, out ushort id, out int size)
        {
            uint h = (uint)buffer[offset + 2] | ((uint)buffer[offset] << 8) | ((uint)buffer[offset + 3] << 16) | ((uint)buffer[offset + 1] << 24);
            int r = (int)(counter & 15) * 2 + 1;
            uint x = h - (uint)r;
            x = (x >> r) | (x << (32 - r));
            id = (ushort)x;
            size = (int)(x >> 16);
            return id < (ushort)Cid.ZM_CID_END && size >= HeaderSize && size <= MaxSize;
        }
    }

    /// <summary>Reads a request's body.</summary>
    public class PacketReader
    {
        readonly byte[] mData;
        int mPos;

        public PacketReader(byte[] body) { mData = body; }

        public int Remaining { get { return mData.Length - mPos; } }

        void Need(int n)
        {
            if (mPos + n > mData.Length) throw new FormatException("request body too short");
        }

        public byte U8() { Need(1); return mData[mPos++]; }
        public ushort U16() { Need(2); ushort v = (ushort)(mData[mPos] | (mData[mPos + 1] << 8)); mPos += 2; return v; }
        public uint U32() { Need(4); uint v = BitConverter.ToUInt32(mData, mPos); mPos += 4; return v; }
        public ulong U64() { Need(8); ulong v = BitConverter.ToUInt64(mData, mPos); mPos += 8; return v; }
        public byte[] Bytes(int n) { Need(n); byte[] b = new byte[n]; Array.Copy(mData, mPos, b, 0, n); mPos += n; return b; }
        /// <summary>u8 length + UTF-8 (PacketString, PacketBytes).</summary>
        public string Str() { return Encoding.UTF8.GetString(Bytes(U8())); }
        /// <summary>u32 length + UTF-8 (PacketLongString).</summary>
        public string LongStr() { return Encoding.UTF8.GetString(Bytes((int)U32())); }
    }

    /// <summary>Builds one server → client frame.</summary>
    public class PacketWriter
    {
        readonly List<byte> mData = new List<byte>();
        public readonly Sid Id;

        public PacketWriter(Sid id)
        {
            Id = id;
            mData.AddRange(new byte[4]);
        }

        public PacketWriter U8(uint v) { mData.Add((byte)v); return this; }
        public PacketWriter U16(uint v) { mData.Add((byte)v); mData.Add((byte)(v >> 8)); return this; }
        public PacketWriter U32(uint v) { mData.AddRange(BitConverter.GetBytes(v)); return this; }
        public PacketWriter I32(int v) { return U32((uint)v); }
        public PacketWriter U64(ulong v) { mData.AddRange(BitConverter.GetBytes(v)); return this; }
        /// <summary>u8 length + UTF-8; null or empty: length 0 (the client reads null).</summary>
        public PacketWriter Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            if (b.Length > 255) throw new ArgumentException("string longer than 255 bytes: " + s);
            U8((uint)b.Length);
            mData.AddRange(b);
            return this;
        }
        /// <summary>u16 length + bytes.</summary>
        public PacketWriter Bin(byte[] b)
        {
            U16((uint)b.Length);
            mData.AddRange(b);
            return this;
        }
        /// <summary>The values one after another, each written by <paramref name="write"/>.</summary>
        public PacketWriter Each<T>(IEnumerable<T> values, Action<PacketWriter, T> write)
        {
            foreach (T v in values) write(this, v);
            return this;
        }

        /// <summary>The frame: u16 total size, u16 id, body.</summary>
        public byte[] ToArray()
        {
            byte[] frame = mData.ToArray();
            if (frame.Length > ushort.MaxValue) throw new InvalidOperationException(Id + " frame too large");
            frame[0] = (byte)frame.Length;
            frame[1] = (byte)(frame.Length >> 8);
            frame[2] = (byte)(ushort)Id;
            frame[3] = (byte)((ushort)Id >> 8);
            return frame;
        }
    }
}
