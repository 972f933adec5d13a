// Stand-in for Microsoft SQL Server for this site's tests and local runs: a small TDS server on 127.0.0.1 that runs the SQL on SQLite. Not a real SQL Server.
// This file: the T-SQL -> SQLite translation, the stored procedures kept by the stand-in, and running SQL on SQLite.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

enum Kind { Int, Long, Float, Date, Bool, Str }

/// <summary>One statement's outcome: a result set (Names != null) or a row count (-1: none).</summary>
sealed class ResultSet
{
    public string[] Names;
    public Kind[] Kinds;
    public bool[] LongText;  // string column with a value over 4000 characters: sent as NVARCHAR(MAX)
    public List<object[]> Rows;
    public int Count = -1;
    public bool IsQuery => Names != null;
}

/// <summary>An error to hand back to the client as a SQL Server error.</summary>
sealed class DbError : Exception { public DbError(string m) : base(m) { } }

sealed class Proc
{
    public string Name, Body;
    public List<ProcParam> Params = new();
}

sealed class ProcParam
{
    public string Name, Type;  // name lowercased with its '@'
    public bool HasDefault;
    public object Default;
}

sealed class Db
{
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    /// <summary>
    /// Data lives in one in-memory SQLite database and is lost when the process ends, unlike a SQL
    /// Server database, which persists.
    /// </summary>
    readonly SqliteConnection conn = new("Data Source=:memory:");
    readonly Dictionary<string, Proc> procs = new(StringComparer.OrdinalIgnoreCase);
    readonly object gate = new();
    readonly bool verbose;

    public Db(bool verbose) { this.verbose = verbose; conn.Open(); }

    public void LoadScript(string text)
    {
        foreach (var batch in Regex.Split(text, @"^[ \t]*go[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | I))
        {
            try { Batch(batch, new(), new List<ResultSet>()); }
            catch (Exception e) { throw new Exception($"{e.Message}\n--- in batch:\n{batch.Trim()}"); }
        }
    }

    /// <summary>Runs a batch (or sp_executesql's statement) with the given parameters (names lowercased, with '@').</summary>
    public void Batch(string sql, Dictionary<string, object> prms, List<ResultSet> results)
    {
        // All batches and calls run one at a time under this lock, whereas SQL Server runs
        // sessions concurrently.
        lock (gate)
        {
            string text = StripComments(sql);
            var proc = ParseProc(text);
            if (proc != null)
            {
                // CREATE and ALTER both just store or replace the procedure by name, whereas SQL
                // Server rejects CREATE of an existing procedure and ALTER of a missing one.
                procs[proc.Name] = proc;
                if (verbose) Console.Error.WriteLine($"procedure {proc.Name}({string.Join(", ", proc.Params.Select(p => p.Name))})");
                results.Add(new ResultSet());
                return;
            }
            Run(text, prms, results);
        }
    }

    /// <summary>Runs a stored procedure; arguments without a name are taken by position.</summary>
    public void Call(string name, List<(string Name, object Value)> args, List<ResultSet> results)
    {
        lock (gate)
        {
            if (!procs.TryGetValue(name, out var p)) throw new DbError($"Could not find stored procedure '{name}'.");
            var prms = new Dictionary<string, object>();
            int pos = 0;
            foreach (var (n, v) in args)
            {
                ProcParam pp;
                if (string.IsNullOrEmpty(n))
                {
                    if (pos >= p.Params.Count) throw new DbError($"Procedure or function {p.Name} has too many arguments specified.");
                    pp = p.Params[pos];
                }
                else pp = p.Params.Find(x => x.Name == Key(n)) ?? throw new DbError($"{n} is not a parameter for procedure {p.Name}.");
                pos++;
                prms[pp.Name] = Coerce(v, pp.Type);
            }
            foreach (var pp in p.Params)
                if (!prms.ContainsKey(pp.Name))
                {
                    if (!pp.HasDefault) throw new DbError($"Procedure or function '{p.Name}' expects parameter '{pp.Name}', which was not supplied.");
                    prms[pp.Name] = pp.Default;
                }
            if (verbose) Console.Error.WriteLine($"call {p.Name}");
            // The body runs with only the bound input values; no OUTPUT parameter values or return
            // value come back, unlike SQL Server, which returns them.
            Run(p.Body, prms, results);
        }
    }

    public static string Key(string name) => (name.StartsWith('@') ? name : "@" + name).ToLowerInvariant();

    static readonly Regex Ignored = new(@"^\s*(set\s+\w+\s+(on|off)|use\s+[\w\[\]]+)\s*$", I);
    static readonly Regex ExecRe = new(@"^\s*exec(?:ute)?\s*\(\s*(@\w+)\s*\)\s*$", I);
    static readonly Regex DmlRe = new(@"^\s*(insert|update|delete|replace)\b", I);

    void Run(string text, Dictionary<string, object> prms, List<ResultSet> results)
    {
        var (s, m) = Prepare(text);
        foreach (var (st, sm) in Split(s, m))
        {
            // SET ... ON/OFF and USE statements are skipped with no effect, whereas SQL Server
            // applies them, for example SET NOCOUNT ON suppressing row counts.
            if (st.Trim().Length == 0 || Ignored.IsMatch(st)) continue;
            var ex = ExecRe.Match(st);
            if (ex.Success)
            {
                // The dynamic text sees the caller's parameters here; in SQL Server, EXEC of a
                // string runs in its own scope, where outer variables are not declared.
                if (!prms.TryGetValue(ex.Groups[1].Value, out var v)) throw new DbError($"Must declare the scalar variable \"{ex.Groups[1].Value}\".");
                Run(StripComments(Convert.ToString(v, Inv) ?? ""), prms, results);
                continue;
            }
            // Only the rewrites in Translate are made; other T-SQL, such as DECLARE or IF, is
            // handed to SQLite as written, and SQLite has no such statements.
            string sql = Translate(st, sm).Trim();
            if (verbose) Console.Error.WriteLine("sql: " + sql);
            results.Add(Execute(sql, prms));
        }
    }

    ResultSet Execute(string sql, Dictionary<string, object> prms)
    {
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        foreach (var kv in prms) cmd.Parameters.AddWithValue(kv.Key, ToDb(kv.Value));
        using var r = cmd.ExecuteReader();
        int n = r.FieldCount;
        if (n == 0) return new ResultSet { Count = DmlRe.IsMatch(sql) ? r.RecordsAffected : -1 };

        // Column types come from the returned values rather than from the declared table types, so
        // a client can see types SQL Server would not report; for example, an integer column whose
        // values exceed the int range is reported as long.
        var rs = new ResultSet { Names = new string[n], Kinds = new Kind[n], LongText = new bool[n], Rows = new() };
        var seen = new Kind?[n];
        var maybeDate = new bool[n];
        var pre = new string[n];
        for (int i = 0; i < n; i++)
        {
            rs.Names[i] = r.GetName(i);
            try { pre[i] = r.GetDataTypeName(i); } catch { pre[i] = "BLOB"; }
            maybeDate[i] = true;
        }
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (r.IsDBNull(i)) continue;
                row[i] = r.GetValue(i);
                string t = r.GetDataTypeName(i);
                // No declared type: SQLite's storage class, "TEXT", may hold a datetime (e.g. max(a date column)).
                if (t != "TEXT" || !(row[i] is string sv && DateLike.IsMatch(sv))) maybeDate[i] = false;
                var k = KindOf(t);
                seen[i] = seen[i] is Kind o && o != k ? (IsNum(o) && IsNum(k) ? Kind.Float : Kind.Str) : k;
            }
            rs.Rows.Add(row);
        }
        for (int i = 0; i < n; i++)
        {
            Kind k = seen[i] ?? (pre[i] == "BLOB" ? Kind.Str : KindOf(pre[i]));
            if (k == Kind.Str && seen[i] != null && maybeDate[i]) k = Kind.Date;
            k = Fit(k, rs.Rows, i);
            rs.Kinds[i] = k;
            foreach (var row in rs.Rows)
            {
                if (row[i] == null) continue;
                Conv(k, row[i], out row[i]);
                if (row[i] is string str && str.Length > 4000) rs.LongText[i] = true;
            }
        }
        return rs;
    }

    static readonly Regex DateLike = new(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}(:\d{2}(\.\d+)?)?)?$");
    static bool IsNum(Kind k) => k == Kind.Int || k == Kind.Float;

    static Kind KindOf(string type)
    {
        string t = (type ?? "").ToUpperInvariant();
        if (t == "BIT") return Kind.Bool;
        if (t.Contains("INT")) return Kind.Int;
        if (t.Contains("FLOAT") || t.Contains("REAL") || t.Contains("DOUBLE") || t.Contains("MONEY") || t.Contains("DECIMAL") || t.Contains("NUMERIC")) return Kind.Float;
        if (t.Contains("DATE") || t.Contains("TIME")) return Kind.Date;
        return Kind.Str;
    }

    /// <summary>The column kind every value converts to: int widens to long, float, string; a date that won't parse falls to string.</summary>
    static Kind Fit(Kind k, List<object[]> rows, int i)
    {
        foreach (var row in rows)
            if (row[i] != null && !Conv(k, row[i], out _))
                return k == Kind.Int || k == Kind.Bool ? Fit(k == Kind.Int ? Kind.Float : Kind.Int, rows, i) : Kind.Str;
        if (k == Kind.Int && rows.Any(row => row[i] != null && Conv(k, row[i], out var v) && ((long)v < int.MinValue || (long)v > int.MaxValue)))
            return Kind.Long;
        return k;
    }

    static bool Conv(Kind k, object v, out object res)
    {
        res = null;
        switch (k)
        {
            case Kind.Int:
            case Kind.Long:
                if (v is long l) { res = l; return true; }
                if (v is double d && d == Math.Floor(d) && Math.Abs(d) < 9e18) { res = (long)d; return true; }
                if (v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out l)) { res = l; return true; }
                return false;
            case Kind.Float:
                if (v is long l2) { res = (double)l2; return true; }
                if (v is double d2) { res = d2; return true; }
                if (v is string s2 && double.TryParse(s2.Trim(), NumberStyles.Float, Inv, out d2)) { res = d2; return true; }
                return false;
            case Kind.Bool:
                if (v is long l3 && (l3 == 0 || l3 == 1)) { res = l3 == 1; return true; }
                if (v is string s5 && (s5 == "0" || s5 == "1" || bool.TryParse(s5, out _))) { res = s5 == "1" || s5.Equals("true", StringComparison.OrdinalIgnoreCase); return true; }
                return false;
            case Kind.Date:
                if (v is string s3 && ParseDate(s3, out var dt)) { res = dt; return true; }
                return false;
            default:
                res = v switch
                {
                    string s4 => s4,
                    double d4 => d4.ToString("R", Inv),
                    byte[] b => Encoding.UTF8.GetString(b),
                    _ => Convert.ToString(v, Inv),
                };
                return true;
        }
    }

    static readonly string[] DateFormats = {
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
        "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d" };

    public static bool ParseDate(string s, out DateTime dt) =>
        DateTime.TryParseExact(s.Trim(), DateFormats, Inv, DateTimeStyles.None, out dt) || DateTime.TryParse(s, Inv, DateTimeStyles.None, out dt);

    /// <summary>A parameter value as SQLite stores it.</summary>
    static object ToDb(object v) => v switch
    {
        null => DBNull.Value,
        DateTime dt => dt.ToString(DateFormat, Inv),
        bool b => b ? 1L : 0L,
        decimal m => (double)m,
        Guid g => g.ToString(),
        _ => v,
    };

    /// <summary>A procedure argument converted to the parameter's declared type, as SQL Server would.</summary>
    static object Coerce(object v, string type)
    {
        string t = (type ?? "").ToLowerInvariant();
        try
        {
            if (v is string s)
            {
                if (t.Contains("int") || t == "bit") return long.Parse(s.Trim(), Inv);
                if (t.Contains("float") || t.Contains("real") || t.Contains("money") || t.Contains("decimal") || t.Contains("numeric")) return double.Parse(s.Trim(), Inv);
                if (t.Contains("date") && ParseDate(s, out var dt)) return dt;
            }
            else if (v is double d && (t.Contains("int") || t == "bit")) return (long)Math.Round(d);
            else if ((v is long || v is double) && (t.Contains("char") || t.Contains("text"))) return Convert.ToString(v, Inv);
        }
        catch (FormatException) { throw new DbError($"Error converting data type to {type}."); }
        return v;
    }

    // ---- T-SQL -> SQLite ----

    /// <summary>Removes -- and /* */ comments outside string literals and quoted names.</summary>
    static string StripComments(string s)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length;)
        {
            char c = s[i];
            if (c == '\'' || c == '[' || c == '"')
            {
                int j = Close(s, i);
                sb.Append(s, i, j - i);
                i = j;
            }
            else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                while (i < s.Length && s[i] != '\n') i++;
                sb.Append(' ');
            }
            else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                int j = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = j < 0 ? s.Length : j + 2;
                sb.Append(' ');
            }
            else { sb.Append(c); i++; }
        }
        return sb.ToString();
    }

    /// <summary>Index just past the literal or quoted name starting at i.</summary>
    static int Close(string s, int i)
    {
        char q = s[i] == '[' ? ']' : s[i];
        int j = i + 1;
        while (j < s.Length)
        {
            if (s[j] == q)
            {
                if (j + 1 < s.Length && s[j + 1] == q) { j += 2; continue; }
                return j + 1;
            }
            j++;
        }
        return s.Length;
    }

    /// <summary>A copy of s of the same length where the insides of literals (\u0001) and quoted names (x) are hidden from the regexes.</summary>
    static string Mask(string s)
    {
        var m = s.ToCharArray();
        for (int i = 0; i < s.Length;)
        {
            char c = s[i];
            if (c == '\'' || c == '[' || c == '"')
            {
                int j = Close(s, i);
                int end = j <= s.Length && j > i + 1 && s[j - 1] == (c == '[' ? ']' : c) ? j - 1 : j;
                for (int k = i + 1; k < end; k++) m[k] = c == '\'' ? '\u0001' : 'x';
                i = j;
            }
            else i++;
        }
        return new string(m);
    }

    static void Edit(ref string s, ref string m, int pos, int len, string repl)
    {
        s = s.Remove(pos, len).Insert(pos, repl);
        m = m.Remove(pos, len).Insert(pos, repl);
    }

    static void ReplaceAll(ref string s, ref string m, Regex re, Func<Match, string> f)
    {
        foreach (var x in re.Matches(m).Reverse()) Edit(ref s, ref m, x.Index, x.Length, f(x));
    }

    static readonly Regex NPrefix = new(@"(?<![\w@#$])N(?=')", I);
    static readonly Regex ParamTok = new(@"@@?\w+");

    /// <summary>N'..' -> '..', and @Names lowercased; returns the text and its mask.</summary>
    static (string, string) Prepare(string text)
    {
        string s = text, m = Mask(text);
        ReplaceAll(ref s, ref m, NPrefix, _ => "");
        ReplaceAll(ref s, ref m, ParamTok, x => x.Value.ToLowerInvariant());
        return (s, m);
    }

    static readonly Regex StartKw = new(@"\G[ \t\r\n]*(insert|update|delete|exec|execute|select|create|drop|alter)\b", I);

    /// <summary>Splits into statements at ';' and, as T-SQL allows, at a new line that starts a new statement.</summary>
    static List<(string, string)> Split(string s, string m)
    {
        var list = new List<(string, string)>();
        int depth = 0, start = 0;
        for (int i = 0; i < m.Length; i++)
        {
            char c = m[i];
            if (c == '(') depth++;
            else if (c == ')') depth--;
            else if (c == ';' && depth <= 0) { list.Add((s[start..i], m[start..i])); start = i + 1; depth = 0; }
            else if (c == '\n' && depth <= 0)
            {
                var k = StartKw.Match(m, i + 1);
                if (k.Success && NewStatement(m[start..i], k.Groups[1].Value.ToLowerInvariant()))
                {
                    list.Add((s[start..i], m[start..i])); start = i + 1; depth = 0;
                }
            }
        }
        list.Add((s[start..], m[start..]));
        return list;
    }

    static bool NewStatement(string cur, string kw)
    {
        cur = cur.Trim().ToLowerInvariant();
        if (cur.Length == 0) return false;
        if (kw == "select")
        {
            if (cur.StartsWith("insert") && !Regex.IsMatch(cur, @"\bvalues\b")) return false;  // insert ... select
            if (cur.StartsWith("with")) return false;
            if (Regex.IsMatch(cur, @"\b(union|all|except|intersect|as|exists|in)$")) return false;
        }
        return true;
    }

    static readonly Regex GetDate = new(@"\bgetdate\s*\(\s*\)", I);
    static readonly Regex Identity = new(@"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null)?\s+primary\s+key(\s+clustered)?\b", I);
    static readonly Regex Top = new(@"\bselect\s+(?:(?:distinct|all)\s+)?(top\s*(?:\(\s*(\d+|@\w+)\s*\)|(\d+|@\w+)))", I);

    // The schema prefix dbo. / [dbo]. (brackets' insides are masked as x).
    static readonly Regex Dbo = new(@"(?:\[xxx\]|\bdbo)\s*\.\s*(?=[\[\w])", I);

    static string Translate(string s, string m)
    {
        foreach (var x in Dbo.Matches(m).Reverse())
            if (s.Substring(x.Index).TrimStart('[').StartsWith("dbo", StringComparison.OrdinalIgnoreCase)) Edit(ref s, ref m, x.Index, x.Length, "");
        // SQLite's datetime gives whole seconds, whereas GETDATE also returns fractions of a
        // second.
        ReplaceAll(ref s, ref m, GetDate, _ => "(datetime('now','localtime'))");
        // Seed and increment are dropped, so AUTOINCREMENT numbers from 1 in steps of 1, whereas
        // IDENTITY(100,5) in SQL Server starts at 100 and adds 5.
        ReplaceAll(ref s, ref m, Identity, _ => "INTEGER PRIMARY KEY AUTOINCREMENT");
        for (Match x; (x = Top.Match(m)).Success;)
        {
            string n = x.Groups[2].Success ? x.Groups[2].Value : x.Groups[3].Value;
            // The LIMIT goes at the end of the select: the end of the statement, or the ')' closing its subquery.
            int open = -1, close = m.Length, depth = 0;
            for (int k = x.Index - 1; k >= 0 && open < 0; k--)
                if (m[k] == ')') depth++;
                else if (m[k] == '(' && depth-- == 0) open = k;
            depth = 0;
            if (open >= 0)
                for (int k = x.Index; k < m.Length; k++)
                    if (m[k] == '(') depth++;
                    else if (m[k] == ')' && depth-- == 0) { close = k; break; }
            Edit(ref s, ref m, close, 0, " LIMIT " + n + " ");
            Edit(ref s, ref m, x.Groups[1].Index, x.Groups[1].Length, "");
        }
        return s;
    }

    static readonly Regex ProcRe = new(@"^\s*(?:create|alter)\s+proc(?:edure)?\s+((?:\[[^\]]*\]|[\w#$]+)(?:\s*\.\s*(?:\[[^\]]*\]|[\w#$]+))*)(.*?)\bas\b(.*)$", I | RegexOptions.Singleline);
    static readonly Regex ParamRe = new(@"^(@\w+)\s+(?:as\s+)?(\w+(?:\s*\([^)]*\))?)\s*(?:=\s*(.*?))?\s*(?:\b(?:out|output|readonly))?$", I | RegexOptions.Singleline);
    static readonly Regex BeginEnd = new(@"^\s*begin\b(?!\s+tran)(.*)\bend\s*;?\s*$", I | RegexOptions.Singleline);

    /// <summary>CREATE PROCEDURE name @p type, ... AS [BEGIN] body [END]  (text without comments), or null.</summary>
    static Proc ParseProc(string text)
    {
        var x = ProcRe.Match(text);
        if (!x.Success) return null;
        var p = new Proc { Name = NormName(x.Groups[1].Value) };
        string ps = x.Groups[2].Value.Trim();
        if (ps.StartsWith('(') && ps.EndsWith(')')) ps = ps[1..^1];
        int depth = 0, start = 0;
        var pieces = new List<string>();
        string pm = Mask(ps);
        for (int i = 0; i <= ps.Length; i++)
        {
            if (i == ps.Length || (pm[i] == ',' && depth == 0)) { pieces.Add(ps[start..i].Trim()); start = i + 1; }
            else if (pm[i] == '(') depth++;
            else if (pm[i] == ')') depth--;
        }
        foreach (var piece in pieces.Where(q => q.Length > 0))
        {
            var y = ParamRe.Match(piece);
            if (!y.Success) throw new DbError($"Cannot read the parameter '{piece}' of procedure {p.Name}.");
            var pp = new ProcParam { Name = y.Groups[1].Value.ToLowerInvariant(), Type = y.Groups[2].Value };
            if (y.Groups[3].Success && y.Groups[3].Value.Length > 0)
            {
                pp.HasDefault = true;
                string d = y.Groups[3].Value.Trim();
                if (d.StartsWith("N'", StringComparison.OrdinalIgnoreCase)) d = d[1..];
                pp.Default = d.Equals("null", StringComparison.OrdinalIgnoreCase) ? null
                    : d.StartsWith('\'') ? d.Trim('\'').Replace("''", "'")
                    : long.TryParse(d, NumberStyles.Integer, Inv, out var l) ? l
                    : double.TryParse(d, NumberStyles.Float, Inv, out var dd) ? dd : d;
            }
            p.Params.Add(pp);
        }
        string body = x.Groups[3].Value;
        var be = BeginEnd.Match(body);
        p.Body = be.Success ? be.Groups[1].Value : body;
        return p;
    }

    /// <summary>[dbo].[Name] or dbo.Name -> Name.</summary>
    public static string NormName(string name) => name.Split('.').Last().Trim().Trim('[', ']').Trim();
}
