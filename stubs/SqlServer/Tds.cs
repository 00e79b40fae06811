// Part of the SQL Server stand-in (see Program.cs): one client session in the TDS protocol (MS-TDS 7.x):
// PRELOGIN without encryption, LOGIN7, SQL batches, RPC calls (sp_executesql and procedures by name),
// attention and the reset-connection flag. Replies longer than a packet are split.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

sealed class Session
{
    const byte Eom = 0x01, ResetConnection = 0x08;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    static readonly DateTime Base = new(1900, 1, 1);

    readonly TcpClient client;
    readonly NetworkStream net;
    int packetSize = 4096;
    byte packetId;
    Engine engine;

    public Session(TcpClient client)
    {
        this.client = client;
        net = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (Read(out byte type, out byte status, out byte[] data))
            {
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Batch(data, status); break;
                    case 0x03: Rpc(data, status); break;
                    case 0x06: Send(new Writer().Done(0xFD, DoneAttn, 0, 0)); break;
                    default: return;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            engine?.Dispose();
            client.Close();
        }
    }

    #region Packets

    bool Read(out byte type, out byte status, out byte[] data)
    {
        var ms = new MemoryStream();
        var head = new byte[8];
        type = status = 0;
        bool first = true;
        while (true)
        {
            if (!ReadExact(head, head.Length)) { data = null; return false; }
            if (first) { type = head[0]; status = head[1]; first = false; }
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(head.AsSpan(2)) - 8];
            if (!ReadExact(body, body.Length)) { data = null; return false; }
            ms.Write(body);
            if ((head[1] & Eom) != 0) break;
        }
        data = ms.ToArray();
        return true;
    }

    bool ReadExact(byte[] buf, int count)
    {
        int got = 0;
        while (got < count)
        {
            int n = net.Read(buf, got, count - got);
            if (n == 0) return false;
            got += n;
        }
        return true;
    }

    void Send(Writer w, byte type = 0x04)
    {
        byte[] payload = w.ToArray();
        int room = packetSize - 8, at = 0;
        do
        {
            int n = Math.Min(room, payload.Length - at);
            var head = new byte[8];
            head[0] = type;
            head[1] = at + n >= payload.Length ? Eom : (byte)0;
            BinaryPrimitives.WriteUInt16BigEndian(head.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(head.AsSpan(4), 51);
            head[6] = ++packetId;
            net.Write(head);
            net.Write(payload, at, n);
            at += n;
        } while (at < payload.Length);
        net.Flush();
    }

    #endregion

    #region Login

    /// <summary>
    /// The client's PRELOGIN packet is not read: every client gets this same reply, whatever it
    /// asks for.
    /// </summary>
    void Prelogin()
    {
        var w = new Writer();
        // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then their data.
        byte[][] opts = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
        ushort offset = (ushort)(opts.Length * 5 + 1);
        for (byte i = 0; i < opts.Length; i++)
        {
            w.B(i).BE16(offset).BE16((ushort)opts[i].Length);
            offset += (ushort)opts[i].Length;
        }
        w.B(0xFF);
        foreach (var o in opts) w.Bytes(o);
        Send(w);
    }

    bool Login(byte[] d)
    {
        uint version = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(4));
        int size = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8));
        string Field(int at) => Encoding.Unicode.GetString(d, BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)),
            BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2)) * 2);
        string user = Field(40), database = Field(68);
        // LOGIN7 passwords are sent with each byte's nibbles swapped and XORed with 0xA5.
        byte[] pw = Encoding.Unicode.GetBytes(Field(44));
        for (int i = 0; i < pw.Length; i++) { byte b = (byte)(pw[i] ^ 0xA5); pw[i] = (byte)((b << 4) | (b >> 4)); }
        string password = Encoding.Unicode.GetString(pw);

        var w = new Writer();
        if (!user.Equals(Config.User, StringComparison.OrdinalIgnoreCase) || password != Config.Password)
        {
            Send(w.Error(18456, 14, $"Login failed for user '{user}'.").Done(0xFD, DoneError, 0, 0));
            return false;
        }
        try { engine = new Engine(database); }
        catch (SqlError e)
        {
            Send(w.Error(e.Number, e.Class, e.Message).Error(18456, 14, $"Login failed for user '{user}'.").Done(0xFD, DoneError, 0, 0));
            return false;
        }
        if (size >= 512 && size <= 32767) packetSize = size;
        w.EnvChange(1, engine.Database, "master");
        w.B(0xE3).U16(8).B(7).B(5).Bytes(Collation).B(0);
        var ack = new Writer().B(1).BE32(version).BVarChar("Microsoft SQL Server").Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        w.B(0xAD).U16((ushort)ack.Length).Bytes(ack.ToArray());
        w.EnvChange(4, packetSize.ToString(), "4096");
        Send(w.Done(0xFD, 0, 0, 0));
        return true;
    }

    #endregion

    #region Requests

    void Batch(byte[] d, byte status)
    {
        int headers = BinaryPrimitives.ReadInt32LittleEndian(d);
        string sql = Encoding.Unicode.GetString(d, headers, d.Length - headers);
        var w = Reset(status);
        var outs = new List<Outcome>();
        try
        {
            engine.ExecuteBatch(sql, Engine.NewVars(), outs);
            Write(w, outs, 0xFD);
            w.Done(0xFD, 0, 0, 0);
        }
        catch (SqlError e)
        {
            Write(w, outs, 0xFD);
            w.Error(e.Number, e.Class, e.Message).Done(0xFD, DoneError, 0, 0);
        }
        Send(w);
    }

    void Rpc(byte[] d, byte status)
    {
        int at = BinaryPrimitives.ReadInt32LittleEndian(d);
        var r = new Reader(d, at);
        ushort len = r.U16();
        // Of the procedures a client can name by number, only 10, sp_executesql, is recognised;
        // any other gives the name "?" and then fails as an unknown procedure, where SQL Server
        // also serves sp_prepare, sp_execute and the rest.
        string name = len == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Str(len);
        r.U16(); // option flags
        var prms = new List<(string Name, object Value)>();
        while (r.More)
        {
            string pname = r.Str(r.B());
            // Status flags are skipped, so OUTPUT parameters get no RETURNVALUE token back, unlike
            // SQL Server.
            r.B(); // status flags
            prms.Add((pname, r.Value()));
        }
        var w = Reset(status);
        var outs = new List<Outcome>();
        try
        {
            var vars = Engine.NewVars();
            if (name == "sp_executesql")
            {
                // The second parameter, the declaration list, is not read, so values keep their
                // wire types instead of taking the declared ones.
                foreach (var p in prms.Skip(2)) vars[p.Name] = p.Value;
                engine.ExecuteBatch((string)prms[0].Value, vars, outs);
            }
            else
            {
                foreach (var p in prms) vars[p.Name] = p.Value;
                engine.CallProcedure(name, vars, outs);
            }
            Write(w, outs, 0xFF);
            // The return status is always 0, where SQL Server sends the procedure's RETURN value.
            w.B(0x79).I32(0).Done(0xFE, 0, 0, 0);
        }
        catch (SqlError e)
        {
            Write(w, outs, 0xFF);
            w.Error(e.Number, e.Class, e.Message).Done(0xFE, DoneError, 0, 0);
        }
        Send(w);
    }

    /// <summary>With the reset-connection flag the reply begins with its acknowledgement; no statement here changes session state.</summary>
    Writer Reset(byte status)
    {
        var w = new Writer();
        if ((status & ResetConnection) != 0) w.B(0xE3).U16(3).B(18).B(0).B(0);
        return w;
    }

    static void Write(Writer w, List<Outcome> outs, byte doneToken)
    {
        foreach (var o in outs)
        {
            if (o.Rows != null) w.Rows(o.Rows);
            w.Done(doneToken, (ushort)(DoneMore | (o.CurCmd != 0 ? DoneCount : 0)), o.CurCmd, o.Count);
        }
    }

    #endregion

    #region Reading and writing values

    sealed class Reader
    {
        readonly byte[] d;
        int at;
        public Reader(byte[] d, int at) { this.d = d; this.at = at; }
        public bool More => at < d.Length;
        public byte B() => d[at++];
        public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)); at += 2; return v; }
        public int I32() { var v = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(at)); at += 4; return v; }
        public long I64() { var v = BinaryPrimitives.ReadInt64LittleEndian(d.AsSpan(at)); at += 8; return v; }
        public string Str(int chars) { var s = Encoding.Unicode.GetString(d, at, chars * 2); at += chars * 2; return s; }
        byte[] Take(int n) { var b = d.AsSpan(at, n).ToArray(); at += n; return b; }

        /// <summary>One RPC parameter value: TYPE_INFO, then the value.</summary>
        public object Value()
        {
            byte type = B();
            switch (type)
            {
                case 0x26: // INTN
                {
                    B();
                    int n = B();
                    return n switch { 0 => null, 1 => (long)B(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() };
                }
                case 0x68: // BITN
                    B();
                    return B() == 0 ? null : B() != 0;
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    B(); B();
                    byte scale = B();
                    int n = B();
                    if (n == 0) return null;
                    bool positive = B() == 1;
                    var m = new System.Numerics.BigInteger(Take(n - 1), isUnsigned: true);
                    decimal v = (decimal)m / (decimal)Math.Pow(10, scale);
                    return positive ? v : -v;
                }
                case 0x6F: // DATETIMN
                {
                    B();
                    int n = B();
                    if (n == 0) return null;
                    int days = I32();
                    uint ticks = (uint)I32();
                    return Base.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
                }
                case 0xE7: case 0xEF: // NVARCHAR, NCHAR
                {
                    ushort max = U16();
                    Take(5);
                    byte[] bytes;
                    if (max == 0xFFFF)
                    {
                        if ((ulong)I64() == ulong.MaxValue) return null;
                        var ms = new MemoryStream();
                        for (int n = I32(); n != 0; n = I32()) ms.Write(Take(n));
                        bytes = ms.ToArray();
                    }
                    else
                    {
                        ushort n = U16();
                        if (n == 0xFFFF) return null;
                        bytes = Take(n);
                    }
                    return Encoding.Unicode.GetString(bytes);
                }
                default:
                    // Only these types are read; a parameter of any other type, such as float,
                    // binary or GUID, throws here before Rpc's error handling and ends the
                    // session, while SQL Server accepts them.
                    throw new SqlError(8016, $"The incoming RPC has a parameter of type 0x{type:X2}, which this stand-in does not take.");
            }
        }
    }

    sealed class Writer
    {
        readonly MemoryStream ms = new();
        public int Length => (int)ms.Length;
        public byte[] ToArray() => ms.ToArray();
        public Writer B(byte v) { ms.WriteByte(v); return this; }
        public Writer Bytes(byte[] v) { ms.Write(v); return this; }
        public Writer U16(ushort v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, v); ms.Write(s); return this; }
        public Writer BE16(ushort v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16BigEndian(s, v); ms.Write(s); return this; }
        public Writer BE32(uint v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32BigEndian(s, v); ms.Write(s); return this; }
        public Writer I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); ms.Write(s); return this; }
        public Writer I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); ms.Write(s); return this; }
        public Writer BVarChar(string v) => B((byte)v.Length).Bytes(Encoding.Unicode.GetBytes(v));
        public Writer USVarChar(string v) => U16((ushort)v.Length).Bytes(Encoding.Unicode.GetBytes(v));

        public Writer Done(byte token, ushort status, ushort curCmd, long count) => B(token).U16(status).U16(curCmd).I64(count);

        public Writer EnvChange(byte type, string now, string old)
        {
            var v = new Writer().B(type).BVarChar(now).BVarChar(old);
            return B(0xE3).U16((ushort)v.Length).Bytes(v.ToArray());
        }

        public Writer Error(int number, byte cls, string message)
        {
            var v = new Writer().I32(number).B(1).B(cls).USVarChar(message).BVarChar("SQLSTUB").BVarChar("").I32(1);
            return B(0xAA).U16((ushort)v.Length).Bytes(v.ToArray());
        }

        /// <summary>COLMETADATA, then one ROW token a row.</summary>
        public Writer Rows(ResultSet rs)
        {
            int n = rs.Names.Length;
            var plp = new bool[n];
            B(0x81).U16((ushort)n);
            for (int i = 0; i < n; i++)
            {
                I32(0).U16(0x0001); // user type, flags: nullable
                switch (rs.Kinds[i])
                {
                    case Kind.Int: B(0x26).B(4); break;
                    case Kind.BigInt: B(0x26).B(8); break;
                    case Kind.Bit: B(0x68).B(1); break;
                    case Kind.Float: B(0x6D).B(8); break;
                    case Kind.DateTime: B(0x6F).B(8); break;
                    default:
                        // A text column is declared nvarchar(4000) unless some value is longer,
                        // then nvarchar(max), so its declared type depends on the rows, unlike SQL
                        // Server.
                        plp[i] = rs.Rows.Any(r => Convert.ToString(r[i])?.Length > 4000);
                        B(0xE7).U16(plp[i] ? (ushort)0xFFFF : (ushort)8000).Bytes(Collation);
                        break;
                }
                BVarChar(rs.Names[i]);
            }
            foreach (var row in rs.Rows)
            {
                B(0xD1);
                for (int i = 0; i < n; i++) Value(rs.Kinds[i], row[i], plp[i]);
            }
            return this;
        }

        void Value(Kind kind, object v, bool plp)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            switch (kind)
            {
                case Kind.Int: if (v == null) B(0); else B(4).I32(Convert.ToInt32(v, inv)); break;
                case Kind.BigInt: if (v == null) B(0); else B(8).I64(Convert.ToInt64(v, inv)); break;
                case Kind.Bit: if (v == null) B(0); else B(1).B(Convert.ToDouble(v, inv) != 0 ? (byte)1 : (byte)0); break;
                case Kind.Float: if (v == null) B(0); else B(8).I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, inv))); break;
                case Kind.DateTime:
                    if (v == null || !DateTime.TryParse(Convert.ToString(v, inv), inv, System.Globalization.DateTimeStyles.None, out var d)) { B(0); break; }
                    B(8).I32((d.Date - Base).Days).I32((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 3 / 10));
                    break;
                default:
                    if (v == null) { if (plp) I64(-1); else U16(0xFFFF); break; }
                    byte[] bytes = Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
                    if (plp) { I64(bytes.Length); if (bytes.Length > 0) I32(bytes.Length).Bytes(bytes); I32(0); }
                    else U16((ushort)bytes.Length).Bytes(bytes);
                    break;
            }
        }
    }

    #endregion
}
