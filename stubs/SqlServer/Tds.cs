// Stand-in for Microsoft SQL Server for this site's tests and local runs: a small TDS server on 127.0.0.1 that runs the SQL on SQLite. Not a real SQL Server.
// This file: the command line, and the TDS 7.4 protocol as System.Data.SqlClient speaks it (prelogin, login, SQL batch, RPC, attention).
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Microsoft.Data.Sqlite;

/// <summary>
/// Listens on loopback, on port 14330 unless --port is given, and can first run a --script into one
/// Db that all connections share. Each accepted connection runs on its own background thread
/// through Session. Session reads whole TDS messages and dispatches prelogin, login, SQL batch, RPC
/// and attention requests. It runs their SQL through Db, reads request fields with Cur and writes
/// the response tokens with Out. Unlike SQL Server, it offers no encryption, checks no credentials
/// and answers only on 127.0.0.1.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        int port = 14330;
        string script = null;
        bool verbose = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
            else if (args[i] == "--verbose") verbose = true;
            else { Console.Error.WriteLine("usage: SqlServer [--port 14330] [--script file.sql] [--verbose]"); return 2; }
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var db = new Db(verbose);
        if (script != null)
        {
            try { db.LoadScript(File.ReadAllText(script)); }
            catch (Exception e) { Console.Error.WriteLine($"{script}: {e.Message}"); return 1; }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        try { listener.Start(); }
        catch (SocketException e) { Console.Error.WriteLine($"cannot listen on 127.0.0.1:{port}: {e.Message}"); return 1; }
        Console.Out.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, db, verbose).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>Reads the little-endian fields of a request.</summary>
sealed class Cur
{
    readonly byte[] b;
    public int P;
    public Cur(byte[] b) { this.b = b; }
    public bool End => P >= b.Length;
    public byte Peek => b[P];
    public byte U8() => b[P++];
    public ushort U16() { P += 2; return BitConverter.ToUInt16(b, P - 2); }
    public short I16() { P += 2; return BitConverter.ToInt16(b, P - 2); }
    public int I32() { P += 4; return BitConverter.ToInt32(b, P - 4); }
    public uint U32() { P += 4; return BitConverter.ToUInt32(b, P - 4); }
    public long I64() { P += 8; return BitConverter.ToInt64(b, P - 8); }
    public ulong U64() { P += 8; return BitConverter.ToUInt64(b, P - 8); }
    public byte[] Bytes(int n) { if (n < 0 || P + n > b.Length) throw new DbError("Malformed request."); P += n; return b[(P - n)..P]; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
}

/// <summary>Builds the little-endian token stream of a response.</summary>
sealed class Out
{
    readonly MemoryStream ms = new();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) => ms.Write(BitConverter.GetBytes((ushort)v));
    public void I32(int v) => ms.Write(BitConverter.GetBytes(v));
    public void U32(uint v) => ms.Write(BitConverter.GetBytes(v));
    public void I64(long v) => ms.Write(BitConverter.GetBytes(v));
    public void F64(double v) => ms.Write(BitConverter.GetBytes(v));
    public void Bytes(params byte[] v) => ms.Write(v);
    public void BVarchar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarchar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => ms.ToArray();
    /// <summary>A token with a 2-byte length before its body.</summary>
    public void Token(byte tok, Action<Out> body)
    {
        var t = new Out();
        body(t);
        var b = t.ToArray();
        U8(tok); U16(b.Length); Bytes(b);
    }
}

sealed class Session
{
    // Chinese_PRC_CI_AS (LCID 0x0804, code page 936): the client encodes VarChar parameters with it.
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    static readonly DateTime Epoch = new(1900, 1, 1);
    const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    const int More = 0x01, Error = 0x02, Count = 0x10, Attn = 0x20;

    readonly TcpClient client;
    readonly Db db;
    readonly bool verbose;
    NetworkStream ns;
    int packetSize = 4096;
    byte packetId;

    public Session(TcpClient client, Db db, bool verbose) { this.client = client; this.db = db; this.verbose = verbose; }

    public void Run()
    {
        try
        {
            client.NoDelay = true;
            ns = client.GetStream();
            while (true)
            {
                var (type, payload) = Read();
                if (payload == null) break;
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: Login(payload); break;
                    case 0x01: Batch(payload); break;
                    case 0x03: Rpc(payload); break;
                    case 0x06:
                        if (verbose) Console.Error.WriteLine("attention");
                        var a = new Out(); Done(a, DONE, Attn, 0, 0); Send(a); break;
                    // Transaction-manager requests, which SqlClient sends for BeginTransaction,
                    // Commit and Rollback, end up here and get an error, unlike SQL Server, which
                    // runs them.
                    default:
                        var o = new Out();
                        Err(o, $"The stand-in does not support TDS request type {type}.");
                        Done(o, DONE, Error, 0, 0);
                        Send(o);
                        break;
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("session: " + e); }
        finally { client.Close(); }
    }

    /// <summary>One request: its packets up to the one with the end-of-message bit (the reset-connection bit is just accepted).</summary>
    (byte, byte[]) Read()
    {
        var ms = new MemoryStream();
        byte type = 0;
        while (true)
        {
            var h = ReadExact(8);
            if (h == null) return (0, null);
            type = h[0];
            if ((h[1] & 0x18) != 0 && verbose) Console.Error.WriteLine("(reset connection)");
            int len = h[2] << 8 | h[3];
            var body = ReadExact(len - 8);
            if (body == null) return (0, null);
            ms.Write(body);
            if ((h[1] & 1) != 0) return (type, ms.ToArray());
        }
    }

    byte[] ReadExact(int n)
    {
        var b = new byte[Math.Max(n, 0)];
        for (int got = 0; got < n;)
        {
            int r = ns.Read(b, got, n - got);
            if (r <= 0) return null;
            got += r;
        }
        return b;
    }

    void Send(Out o)
    {
        var data = o.ToArray();
        int max = packetSize - 8, pos = 0;
        do
        {
            int n = Math.Min(max, data.Length - pos);
            var p = new byte[n + 8];
            p[0] = 4;
            p[1] = (byte)(pos + n == data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            // Bytes 4 and 5, the session id, stay 0 in every packet, where SQL Server puts the
            // connection's own id.
            p[6] = ++packetId;
            Buffer.BlockCopy(data, pos, p, 8, n);
            ns.Write(p);
            pos += n;
        } while (pos < data.Length);
    }

    void Prelogin()
    {
        // Options (token, big-endian offset and length) then their data: VERSION, ENCRYPTION = not supported, INSTOPT, THREADID, MARS.
        byte[][] data = { new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        var o = new Out();
        int off = data.Length * 5 + 1;
        for (int i = 0; i < data.Length; i++)
        {
            o.Bytes((byte)i, (byte)(off >> 8), (byte)off, 0, (byte)data[i].Length);
            off += data[i].Length;
        }
        o.U8(0xFF);
        foreach (var d in data) o.Bytes(d);
        Send(o);
    }

    /// <summary>
    /// Neither user name nor password is read, so every login succeeds and the database named is
    /// echoed back unchecked, unlike SQL Server, which checks both.
    /// </summary>
    void Login(byte[] p)
    {
        var c = new Cur(p);
        c.P = 8;
        int wanted = c.I32();
        c.P = 68;
        int ib = c.U16(), cch = c.U16();
        string dbName = cch > 0 && ib + cch * 2 <= p.Length ? Encoding.Unicode.GetString(p, ib, cch * 2) : "master";
        var o = new Out();
        o.Token(0xE3, t => { t.U8(1); t.BVarchar(dbName); t.BVarchar("master"); });
        o.Token(0xE3, t => { t.U8(7); t.U8(5); t.Bytes(Collation); t.U8(0); });
        o.Token(0xE3, t => { t.U8(2); t.BVarchar("us_english"); t.BVarchar(""); });
        o.Token(0xAD, t =>
        {
            t.U8(1);
            t.Bytes(0x74, 0x00, 0x00, 0x04);  // TDS 7.4, high byte first
            t.BVarchar("Microsoft SQL Server");
            t.Bytes(16, 0, 0x03, 0xE8);
        });
        int size = wanted >= 512 && wanted <= 32767 ? wanted : 4096;
        o.Token(0xE3, t => { t.U8(4); t.BVarchar(size.ToString()); t.BVarchar(packetSize.ToString()); });
        Done(o, DONE, 0, 0, 0);
        Send(o);
        packetSize = size;
    }

    static void SkipAllHeaders(Cur c, int length)
    {
        c.P = 0;
        if (length >= 4)
        {
            int total = c.I32();
            c.P = total >= 4 && total <= length ? total : 0;
        }
    }

    void Batch(byte[] p)
    {
        var c = new Cur(p);
        SkipAllHeaders(c, p.Length);
        string sql = Encoding.Unicode.GetString(p, c.P, p.Length - c.P);
        if (verbose) Console.Error.WriteLine("batch: " + sql);
        var results = new List<ResultSet>();
        string err = null;
        try { db.Batch(sql, new(), results); }
        catch (Exception e) { err = Message(e); }
        var o = new Out();
        for (int i = 0; i < results.Count; i++) Result(o, results[i], DONE, err != null || i < results.Count - 1);
        if (err != null) { Err(o, err); Done(o, DONE, Error, 0, 0); }
        else if (results.Count == 0) Done(o, DONE, 0, 0, 0);
        Send(o);
    }

    void Rpc(byte[] p)
    {
        var c = new Cur(p);
        SkipAllHeaders(c, p.Length);
        var o = new Out();
        bool more = true;
        while (more && !c.End)
        {
            var results = new List<ResultSet>();
            string err = null;
            try
            {
                int nl = c.U16();
                int procId = nl == 0xFFFF ? c.U16() : 0;
                string name = nl == 0xFFFF ? null : Db.NormName(c.Str(nl));
                c.U16();  // option flags
                var args = new List<(string Name, object Value)>();
                var types = new List<byte>();
                while (!c.End && c.Peek != 0xFF && c.Peek != 0xFE && c.Peek != 0x80)
                {
                    string pn = c.Str(c.U8());
                    c.U8();  // status flags (output parameters are taken as input)
                    types.Add(c.Peek);
                    args.Add((pn, Value(c)));
                }
                more = !c.End;
                if (more) c.U8();
                if (verbose) Console.Error.WriteLine($"rpc {name ?? "#" + procId}: " + string.Join(", ", args.Select((a, i) => $"{a.Name}:0x{types[i]:X2}={Show(a.Value)}")));
                if (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    if (args.Count == 0 || args[0].Value is not string stmt) throw new DbError("sp_executesql needs a statement.");
                    var prms = new Dictionary<string, object>();
                    // The second argument, the parameter declarations, is skipped unread, so
                    // declared types are never applied, unlike SQL Server, which converts each
                    // value to its declared type.
                    foreach (var a in args.Skip(2)) prms[Db.Key(a.Name)] = a.Value;
                    db.Batch(stmt, prms, results);
                }
                else if (name == null) throw new DbError($"The stand-in does not support system procedure #{procId}.");
                else db.Call(name, args, results);
            }
            catch (Exception e) { err = Message(e); more = false; }
            foreach (var r in results) Result(o, r, DONEINPROC, true);
            if (err != null) { Err(o, err); Done(o, DONEPROC, Error, 0, 0); }
            else { o.U8(0x79); o.I32(0); Done(o, DONEPROC, more ? More : 0, 0, 0); }
        }
        Send(o);
    }

    static string Show(object v) => v switch { null => "NULL", string s => s.Length > 60 ? $"'{s[..60]}...'({s.Length})" : $"'{s}'", _ => v.ToString() };

    static string Message(Exception e) => e switch
    {
        DbError or SqliteException => e.Message,
        InvalidOperationException => e.Message,  // Microsoft.Data.Sqlite: "Must add values for the following parameters: @x"
        _ => e.GetType().Name + ": " + e.Message,
    };

    /// <summary>A parameter's TYPE_INFO and value.</summary>
    static object Value(Cur c)
    {
        byte t = c.U8();
        switch (t)
        {
            case 0x1F: return null;                                   // NULL
            case 0x30: return (long)c.U8();                           // TINYINT
            case 0x32: return c.U8() != 0 ? 1L : 0L;                  // BIT
            case 0x34: return (long)c.I16();                          // SMALLINT
            case 0x38: return (long)c.I32();                          // INT
            case 0x7F: return c.I64();                                // BIGINT
            case 0x3B: return (double)BitConverter.ToSingle(c.Bytes(4)); // REAL
            case 0x3E: return BitConverter.ToDouble(c.Bytes(8));      // FLOAT
            case 0x3D: return Date(c.I32(), c.U32());                 // DATETIME
            case 0x3A: { int d = c.U16(), m = c.U16(); return Epoch.AddDays(d).AddMinutes(m); }  // SMALLDATETIME
            case 0x3C: { long hi = c.I32(); uint lo = c.U32(); return (hi << 32 | lo) / 10000.0; }  // MONEY
            case 0x7A: return c.I32() / 10000.0;                      // SMALLMONEY
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E:   // INTN, BITN, FLTN, DATETIMN, MONEYN
                {
                    c.U8();
                    int len = c.U8();
                    if (len == 0) return null;
                    var b = c.Bytes(len);
                    return (t, len) switch
                    {
                        (0x26, 1) or (0x68, _) => (long)b[0],
                        (0x26, 2) => (long)BitConverter.ToInt16(b),
                        (0x26, 4) => (long)BitConverter.ToInt32(b),
                        (0x26, 8) => BitConverter.ToInt64(b),
                        (0x6D, 4) => (double)BitConverter.ToSingle(b),
                        (0x6D, 8) => BitConverter.ToDouble(b),
                        (0x6F, 4) => Epoch.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2)),
                        (0x6F, 8) => Date(BitConverter.ToInt32(b), BitConverter.ToUInt32(b, 4)),
                        (0x6E, 4) => BitConverter.ToInt32(b) / 10000.0,
                        (0x6E, 8) => ((long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000.0,
                        _ => throw new DbError($"Bad length {len} for type 0x{t:X2}."),
                    };
                }
            case 0x6A: case 0x6C:                                     // DECIMALN, NUMERICN
                {
                    c.U8(); c.U8();
                    int scale = c.U8(), len = c.U8();
                    if (len == 0) return null;
                    int sign = c.U8();
                    var mag = new BigInteger(c.Bytes(len - 1), isUnsigned: true);
                    // Decimal and numeric parameters become double, so digits beyond its precision
                    // are lost, unlike SQL Server, which keeps them exact.
                    double v = (double)mag / Math.Pow(10, scale);
                    return sign == 0 ? -v : v;
                }
            case 0x24:                                                // GUID
                {
                    c.U8();
                    int len = c.U8();
                    return len == 0 ? null : new Guid(c.Bytes(len)).ToString();
                }
            case 0x28:                                                // DATE
                {
                    int len = c.U8();
                    return len == 0 ? null : DateTime.MinValue.AddDays(Int(c.Bytes(3)));
                }
            case 0x29: case 0x2A: case 0x2B:                          // TIME, DATETIME2, DATETIMEOFFSET
                {
                    int scale = c.U8(), len = c.U8();
                    if (len == 0) return null;
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    long time = Int(c.Bytes(tlen)) * (long)Math.Pow(10, 7 - scale);
                    if (t == 0x29) return new DateTime(time);
                    var d = DateTime.MinValue.AddDays(Int(c.Bytes(3))).AddTicks(time);
                    if (t == 0x2B) d = d.AddMinutes(c.I16());  // stored as UTC; give local wall time of the offset
                    return d;
                }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:  // (N)VARCHAR, (N)CHAR, VARBINARY, BINARY
                {
                    int max = c.U16();
                    Encoding enc = t == 0xE7 || t == 0xEF ? Encoding.Unicode : null;
                    if (t == 0xA7 || t == 0xAF) enc = CodePage(c.Bytes(5));
                    else if (enc != null) c.Bytes(5);
                    byte[] b;
                    if (max == 0xFFFF) b = Plp(c);
                    else
                    {
                        int len = c.U16();
                        b = len == 0xFFFF ? null : c.Bytes(len);
                    }
                    if (b == null) return null;
                    return enc == null ? b : enc.GetString(b);
                }
            case 0x23: case 0x63: case 0x22:                          // TEXT, NTEXT, IMAGE
                {
                    c.I32();
                    Encoding enc = t == 0x63 ? Encoding.Unicode : null;
                    if (t == 0x23) enc = CodePage(c.Bytes(5));
                    else if (t == 0x63) c.Bytes(5);
                    int len = c.I32();
                    if (len == -1) return null;
                    var b = c.Bytes(len);
                    return enc == null ? b : enc.GetString(b);
                }
            default: throw new DbError($"The stand-in does not support parameters of TDS type 0x{t:X2}.");
        }
    }

    static long Int(byte[] b) { long v = 0; for (int i = b.Length - 1; i >= 0; i--) v = v << 8 | b[i]; return v; }

    static byte[] Plp(Cur c)
    {
        ulong total = c.U64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = (int)c.U32()) != 0;) ms.Write(c.Bytes(n));
        return ms.ToArray();
    }

    /// <summary>The code page of a collation (SQL collations with a sort id are taken as code page 1252).</summary>
    static Encoding CodePage(byte[] col)
    {
        int lcid = col[0] | col[1] << 8 | (col[2] & 0x0F) << 16;
        int cp = col[4] != 0 ? 1252 : lcid switch
        {
            0x0804 or 0x1004 => 936,
            0x0404 or 0x0C04 or 0x1404 => 950,
            0x0411 => 932,
            0x0412 => 949,
            0x0419 or 0x0422 or 0x0423 or 0x0402 => 1251,
            _ => 1252,
        };
        return Encoding.GetEncoding(cp);
    }

    static DateTime Date(int days, uint ticks) => Epoch.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));

    static void Done(Out o, byte tok, int status, int curCmd, long count)
    {
        o.U8(tok); o.U16(status); o.U16(curCmd); o.I64(count);
    }

    static void Err(Out o, string msg)
    {
        if (msg.Length > 4000) msg = msg[..4000];
        o.Token(0xAA, t =>
        {
            t.I32(50000); t.U8(1); t.U8(16);
            t.UsVarchar(msg); t.BVarchar("127.0.0.1"); t.BVarchar(""); t.I32(1);
        });
    }

    /// <summary>A statement's outcome: COLMETADATA, ROWs and DONE, or just DONE with the row count.</summary>
    static void Result(Out o, ResultSet r, byte doneTok, bool more)
    {
        int m = more ? More : 0;
        if (!r.IsQuery)
        {
            if (r.Count >= 0) Done(o, doneTok, m | Count, 0, r.Count);
            else Done(o, doneTok, m, 0, 0);
            return;
        }
        int n = r.Names.Length;
        o.U8(0x81); o.U16(n);
        for (int i = 0; i < n; i++)
        {
            o.U32(0);
            o.U16(0x0009);  // nullable, updatability unknown
            // Columns are typed only as int, bigint, float, datetime, bit or nvarchar, as r.Kinds
            // gives them, where SQL Server sends each column's declared type.
            switch (r.Kinds[i])
            {
                case Kind.Int: o.Bytes(0x26, 4); break;
                case Kind.Long: o.Bytes(0x26, 8); break;
                case Kind.Float: o.Bytes(0x6D, 8); break;
                case Kind.Date: o.Bytes(0x6F, 8); break;
                case Kind.Bool: o.Bytes(0x68, 1); break;
                default: o.U8(0xE7); o.U16(r.LongText[i] ? 0xFFFF : 8000); o.Bytes(Collation); break;
            }
            string name = r.Names[i] ?? "";
            o.BVarchar(name.Length > 128 ? name[..128] : name);
        }
        foreach (var row in r.Rows)
        {
            o.U8(0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = row[i];
                switch (r.Kinds[i])
                {
                    case Kind.Int: if (v == null) o.U8(0); else { o.U8(4); o.I32((int)(long)v); } break;
                    case Kind.Long: if (v == null) o.U8(0); else { o.U8(8); o.I64((long)v); } break;
                    case Kind.Float: if (v == null) o.U8(0); else { o.U8(8); o.F64((double)v); } break;
                    case Kind.Bool: if (v == null) o.U8(0); else { o.U8(1); o.U8((bool)v ? 1 : 0); } break;
                    case Kind.Date:
                        if (v == null) { o.U8(0); break; }
                        var d = (DateTime)v;
                        int days = (int)(d.Date - Epoch).TotalDays;
                        long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        if (ticks >= 300L * 86400) { days++; ticks = 0; }
                        o.U8(8); o.I32(days); o.U32((uint)ticks);
                        break;
                    default:
                        var s = (string)v;
                        if (!r.LongText[i])
                        {
                            if (s == null) o.U16(0xFFFF);
                            else { o.U16(s.Length * 2); o.Bytes(Encoding.Unicode.GetBytes(s)); }
                        }
                        else if (s == null) o.I64(-1);
                        else
                        {
                            var b = Encoding.Unicode.GetBytes(s);
                            o.I64(b.Length);
                            if (b.Length > 0) { o.U32((uint)b.Length); o.Bytes(b); }
                            o.U32(0);
                        }
                        break;
                }
            }
        }
        Done(o, doneTok, m | Count, 0xC1, r.Rows.Count);
    }
}
