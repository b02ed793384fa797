// Stand-in for Microsoft SQL Server (the server db.example / ExampleDatabase that DatabaseInteraction.DataAccess
// connects to): the TDS side. It reads the packets SqlClient sends (PRELOGIN, LOGIN7, SQL batches, RPC calls,
// transaction-manager requests, attention) and writes the tokens it expects back (LOGINACK, ENVCHANGE, COLMETADATA,
// ROW, DONE, ERROR, RETURNSTATUS), as [MS-TDS] describes them. The work itself is handed to PostgreSQL (Backend.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    enum PacketType : byte
    {
        SqlBatch = 0x01,
        Rpc = 0x03,
        TabularResult = 0x04,
        Attention = 0x06,
        TransactionManager = 0x0E,
        Login7 = 0x10,
        PreLogin = 0x12
    }

    /// <summary>Reads whole messages (one or more packets up to end-of-message) from the client.</summary>
    class PacketReader
    {
        private readonly Stream stream;

        public PacketReader(Stream pStream)
        {
            stream = pStream;
        }

        public bool ReadMessage(out PacketType pType, out byte[] pData)
        {
            MemoryStream data = new MemoryStream();
            pType = 0;
            while (true)
            {
                byte[] header = new byte[8];
                if (!readFully(header, 8))
                {
                    pData = null;
                    return false;
                }
                pType = (PacketType)header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!readFully(body, body.Length))
                {
                    pData = null;
                    return false;
                }
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    pData = data.ToArray();
                    return true;
                }
            }
        }

        private bool readFully(byte[] pBuffer, int pCount)
        {
            int read = 0;
            while (read < pCount)
            {
                int n = stream.Read(pBuffer, read, pCount - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }
    }

    /// <summary>Builds a response message and sends it as tabular-result packets.</summary>
    class TokenWriter
    {
        public const byte TOKEN_COLMETADATA = 0x81;
        public const byte TOKEN_ROW = 0xD1;
        public const byte TOKEN_DONE = 0xFD;
        public const byte TOKEN_DONEPROC = 0xFE;
        public const byte TOKEN_DONEINPROC = 0xFF;
        public const byte TOKEN_ERROR = 0xAA;
        public const byte TOKEN_LOGINACK = 0xAD;
        public const byte TOKEN_ENVCHANGE = 0xE3;
        public const byte TOKEN_RETURNSTATUS = 0x79;

        public const ushort DONE_FINAL = 0x00;
        public const ushort DONE_MORE = 0x01;
        public const ushort DONE_ERROR = 0x02;
        public const ushort DONE_COUNT = 0x10;
        public const ushort DONE_ATTN = 0x20;

        public static readonly byte[] COLLATION = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream buffer = new MemoryStream();

        public void Byte(byte pValue) { buffer.WriteByte(pValue); }
        public void Bytes(byte[] pValue) { buffer.Write(pValue, 0, pValue.Length); }
        public void UShort(int pValue) { Bytes(BitConverter.GetBytes((ushort)pValue)); }
        public void Int(int pValue) { Bytes(BitConverter.GetBytes(pValue)); }
        public void UInt(uint pValue) { Bytes(BitConverter.GetBytes(pValue)); }
        public void Long(long pValue) { Bytes(BitConverter.GetBytes(pValue)); }
        public void ULong(ulong pValue) { Bytes(BitConverter.GetBytes(pValue)); }

        /// <summary>A string with a one-byte length in characters.</summary>
        public void BVarChar(string pValue)
        {
            Byte((byte)pValue.Length);
            Bytes(Encoding.Unicode.GetBytes(pValue));
        }

        /// <summary>A string with a two-byte length in characters.</summary>
        public void USVarChar(string pValue)
        {
            UShort(pValue.Length);
            Bytes(Encoding.Unicode.GetBytes(pValue));
        }

        /// <summary>DONE, DONEPROC or DONEINPROC. SqlClient adds the count to RecordsAffected only when the command is not a SELECT.</summary>
        public void Done(byte pToken, ushort pStatus, long pRowCount, bool pSelect = false)
        {
            Byte(pToken);
            UShort(pStatus);
            UShort(pSelect ? 0xC1 : 0xC3);
            Long(pRowCount);
        }

        public void Error(int pNumber, string pMessage)
        {
            TokenWriter body = new TokenWriter();
            body.Int(pNumber);
            body.Byte(1);
            body.Byte(16);
            body.USVarChar(pMessage);
            body.BVarChar("JALDEZO-STANDIN");
            body.BVarChar("");
            body.Int(1);
            byte[] data = body.ToArray();
            Byte(TOKEN_ERROR);
            UShort(data.Length);
            Bytes(data);
        }

        public void EnvChange(byte pType, byte[] pNew, byte[] pOld)
        {
            TokenWriter body = new TokenWriter();
            body.Byte(pType);
            body.Bytes(pNew);
            body.Bytes(pOld);
            byte[] data = body.ToArray();
            Byte(TOKEN_ENVCHANGE);
            UShort(data.Length);
            Bytes(data);
        }

        public static byte[] BVarCharBytes(string pValue)
        {
            TokenWriter w = new TokenWriter();
            w.BVarChar(pValue);
            return w.ToArray();
        }

        public static byte[] BVarByte(byte[] pValue)
        {
            byte[] data = new byte[pValue.Length + 1];
            data[0] = (byte)pValue.Length;
            Array.Copy(pValue, 0, data, 1, pValue.Length);
            return data;
        }

        public byte[] ToArray() { return buffer.ToArray(); }

        public void Send(Stream pStream, int pPacketSize)
        {
            byte[] data = buffer.ToArray();
            int max = pPacketSize - 8;
            int offset = 0;
            byte packetID = 1;
            do
            {
                int count = Math.Min(max, data.Length - offset);
                bool last = offset + count >= data.Length;
                byte[] packet = new byte[count + 8];
                packet[0] = (byte)PacketType.TabularResult;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((count + 8) >> 8);
                packet[3] = (byte)((count + 8) & 0xFF);
                // The SPID and window bytes of each packet header stay zero, where SQL Server puts
                // its session id in the SPID field.
                packet[6] = packetID++;
                Array.Copy(data, offset, packet, 8, count);
                pStream.Write(packet, 0, packet.Length);
                offset += count;
            } while (offset < data.Length);
            pStream.Flush();
            buffer.SetLength(0);
        }
    }

    /// <summary>Reads the values a request carries.</summary>
    class TdsDataReader
    {
        private readonly byte[] data;
        public int Position;

        public TdsDataReader(byte[] pData, int pPosition)
        {
            data = pData;
            Position = pPosition;
        }

        public bool AtEnd { get { return Position >= data.Length; } }
        public byte Byte() { return data[Position++]; }
        public ushort UShort() { ushort v = BitConverter.ToUInt16(data, Position); Position += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(data, Position); Position += 4; return v; }
        public uint UInt() { uint v = BitConverter.ToUInt32(data, Position); Position += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(data, Position); Position += 8; return v; }
        public ulong ULong() { ulong v = BitConverter.ToUInt64(data, Position); Position += 8; return v; }
        public byte[] Bytes(int pCount) { byte[] v = new byte[pCount]; Array.Copy(data, Position, v, 0, pCount); Position += pCount; return v; }
        public string Unicode(int pChars) { string v = Encoding.Unicode.GetString(data, Position, pChars * 2); Position += pChars * 2; return v; }
        public string BVarChar() { return Unicode(Byte()); }
        public string USVarChar() { return Unicode(UShort()); }

        /// <summary>Skips the ALL_HEADERS block that starts batches, RPCs and transaction requests.</summary>
        public byte[] SkipAllHeaders()
        {
            int total = BitConverter.ToInt32(data, Position);
            byte[] descriptor = null;
            int end = Position + total;
            int p = Position + 4;
            while (p < end)
            {
                int length = BitConverter.ToInt32(data, p);
                ushort type = BitConverter.ToUInt16(data, p + 4);
                if (type == 2)
                {
                    descriptor = new byte[8];
                    Array.Copy(data, p + 6, descriptor, 0, 8);
                }
                p += length;
            }
            Position = end;
            return descriptor;
        }

        /// <summary>One typed value: TYPE_INFO followed by the value, as RPC parameters carry them.</summary>
        /// <summary>The TDS type of the value TypedValue read last.</summary>
        public byte LastType;

        public object TypedValue()
        {
            byte type = Byte();
            LastType = type;
            switch (type)
            {
                case 0x1F: return null;
                case 0x30: return (int)Byte();
                case 0x32: return Byte() != 0;
                case 0x34: return (int)BitConverter.ToInt16(Bytes(2), 0);
                case 0x38: return Int();
                case 0x7F: return Long();
                case 0x3B: return (double)BitConverter.ToSingle(Bytes(4), 0);
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);
                case 0x3D: return dateTime(Bytes(8));
                case 0x3A: return smallDateTime(Bytes(4));
                case 0x3C: return money(Bytes(8));
                case 0x7A: return (decimal)BitConverter.ToInt32(Bytes(4), 0) / 10000m;
            }
            switch (type)
            {
                case 0x24: // GUID
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6E: // MONEYN
                case 0x6F: // DATETIMN
                    {
                        Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Bytes(length);
                        switch (type)
                        {
                            case 0x24: return new Guid(v);
                            case 0x26: return length == 1 ? (object)(int)v[0] : length == 2 ? (object)(int)BitConverter.ToInt16(v, 0) : length == 4 ? (object)BitConverter.ToInt32(v, 0) : BitConverter.ToInt64(v, 0);
                            case 0x68: return v[0] != 0;
                            case 0x6D: return length == 4 ? (double)BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                            case 0x6E: return length == 4 ? (decimal)BitConverter.ToInt32(v, 0) / 10000m : money(v);
                            default: return length == 4 ? smallDateTime(v) : dateTime(v);
                        }
                    }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                case 0x37:
                case 0x3F:
                    {
                        Byte();
                        Byte();
                        byte scale = Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte sign = Byte();
                        byte[] magnitude = Bytes(length - 1);
                        byte[] padded = new byte[16];
                        Array.Copy(magnitude, padded, magnitude.Length);
                        decimal v = new decimal(BitConverter.ToInt32(padded, 0), BitConverter.ToInt32(padded, 4), BitConverter.ToInt32(padded, 8), sign == 0, scale);
                        return v;
                    }
                case 0x28: // DATEN
                    {
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Bytes(3);
                        return new DateTime(1, 1, 1).AddDays(v[0] | (v[1] << 8) | (v[2] << 16));
                    }
                case 0x2A: // DATETIME2N
                    {
                        byte scale = Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Bytes(length);
                        int timeLength = length - 3;
                        byte[] t = new byte[8];
                        Array.Copy(v, 0, t, 0, timeLength);
                        long ticks = BitConverter.ToInt64(t, 0) * (long)Math.Pow(10, 7 - scale);
                        int days = v[timeLength] | (v[timeLength + 1] << 8) | (v[timeLength + 2] << 16);
                        return new DateTime(1, 1, 1).AddDays(days).AddTicks(ticks);
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // BIGVARCHAR
                case 0xAF: // BIGCHAR
                case 0xA5: // BIGVARBINARY
                case 0xAD: // BIGBINARY
                    {
                        ushort maxLength = UShort();
                        bool text = type != 0xA5 && type != 0xAD;
                        // The five-byte collation is skipped, so single-byte text below is always
                        // decoded as Latin-1, whatever code page the collation names; SQL Server
                        // honours the collation.
                        if (text) Bytes(5);
                        byte[] v;
                        if (maxLength == 0xFFFF)
                        {
                            v = plp();
                        }
                        else
                        {
                            ushort length = UShort();
                            v = length == 0xFFFF ? null : Bytes(length);
                        }
                        if (v == null) return null;
                        if (!text) return v;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v);
                    }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                case 0x22: // IMAGE
                    {
                        Int();
                        // As above, the collation of TEXT and NTEXT values is skipped.
                        if (type != 0x22) Bytes(5);
                        int pointer = Byte();
                        if (pointer == 0) return null;
                        Bytes(pointer + 8);
                        byte[] v = Bytes(Int());
                        if (type == 0x22) return v;
                        return type == 0x63 ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v);
                    }
            }
            // Any type code not handled above, such as time, datetimeoffset or a table-valued
            // parameter, throws here. serve catches the exception, logs it and closes the
            // connection, where SQL Server accepts these types.
            throw new NotSupportedException(string.Format("parameter type 0x{0:X2}", type));
        }

        private byte[] plp()
        {
            ulong total = ULong();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            MemoryStream v = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0) break;
                v.Write(Bytes(chunk), 0, chunk);
            }
            return v.ToArray();
        }

        private static DateTime dateTime(byte[] pValue)
        {
            int days = BitConverter.ToInt32(pValue, 0);
            uint ticks = BitConverter.ToUInt32(pValue, 4);
            return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * (10000000.0 / 300)));
        }

        private static DateTime smallDateTime(byte[] pValue)
        {
            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(pValue, 0)).AddMinutes(BitConverter.ToUInt16(pValue, 2));
        }

        private static decimal money(byte[] pValue)
        {
            long v = ((long)BitConverter.ToInt32(pValue, 0) << 32) | BitConverter.ToUInt32(pValue, 4);
            return v / 10000m;
        }
    }
}
