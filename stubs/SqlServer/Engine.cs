// Part of the SQL Server stand-in (see Program.cs): runs the T-SQL that this project and its schema scripts
// send, translated for SQLite. One Engine per client session; "master" (no initial catalog) is an in-memory
// database. Stored procedures are kept in each database's __proc table and run with their parameters.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

sealed class SqlError : Exception
{
    public readonly int Number;
    public readonly byte Class;
    public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
}

enum Kind { Int, BigInt, Bit, Float, DateTime, NVarChar }

sealed class ResultSet
{
    public string[] Names;
    public Kind[] Kinds;
    public List<object[]> Rows = new();
}

/// <summary>What one statement gave: a result set or a row count, and the command it was (DONE's CurCmd).</summary>
sealed class Outcome
{
    public ResultSet Rows;
    public ushort CurCmd;
    public long Count;
}

enum T { Space, Str, Word, Num, Punct }

readonly record struct Tok(T Type, string Text)
{
    public string Bare => Text.StartsWith('[') || Text.StartsWith('"') ? Text[1..^1] : Text;
    public bool Is(string w) => Type == T.Word && string.Equals(Bare, w, StringComparison.OrdinalIgnoreCase);
    public bool IsP(string p) => Type == T.Punct && Text == p;
}

sealed class Engine : IDisposable
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] SystemDatabases = { "master", "tempdb", "model", "msdb" };
    static readonly HashSet<string> StartWords = new(StringComparer.OrdinalIgnoreCase)
        { "select", "insert", "update", "delete", "create", "drop", "alter", "declare", "set", "exec", "execute", "backup", "use", "truncate" };

    SqliteConnection con;
    public string Database { get; private set; }

    public Engine(string database) { Use(database); }

    public void Dispose() => con?.Dispose();

    public static Dictionary<string, object> NewVars() => new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The database's file, found without regard to case, or null when there is none.</summary>
    public static string DatabaseFile(string name)
    {
        if (!Directory.Exists(Config.Folder)) return null;
        return Directory.GetFiles(Config.Folder, "*.db")
            .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
    }

    public void Use(string name)
    {
        if (string.IsNullOrEmpty(name)) name = "master";
        string file = name.Equals("master", StringComparison.OrdinalIgnoreCase) ? ":memory:" : DatabaseFile(name);
        if (file == null)
            throw new SqlError(4060, $"Cannot open database \"{name}\" requested by the login. The login failed.", 11);
        con?.Dispose();
        con = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 30 }.ToString());
        con.Open();
        // Text compares without regard to case, for every letter, as under the collation announced (..._CI_AS).
        con.CreateCollation("CI", (a, b) => string.Compare(a, b, Inv, CompareOptions.IgnoreCase));
        // LIKE here turns % and _ into regex wildcards and escapes every other character, so a
        // bracket set such as [a-c] matches only those literal characters, unlike SQL Server,
        // where it matches one character from the set.
        con.CreateFunction("like", (string pattern, string value) => pattern == null || value == null ? (bool?)null
            : Regex.IsMatch(value, "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline));
        Database = file == ":memory:" ? "master" : Path.GetFileNameWithoutExtension(file);
    }

    public void CreateDatabase(string name)
    {
        if (DatabaseFile(name) != null || SystemDatabases.Contains(name, StringComparer.OrdinalIgnoreCase))
            throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
        using var c = new SqliteConnection("Data Source=" + Path.Combine(Config.Folder, name + ".db"));
        c.Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "PRAGMA user_version = 1";
        cmd.ExecuteNonQuery();
    }

    /// <summary>Splits a script into batches at lines that hold only GO, as sqlcmd does.</summary>
    public static IEnumerable<string> SplitGo(string script) =>
        Regex.Split(script, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase)
            .Where(b => b.Trim().Length > 0);

    #region Lexing and translation

    /// <summary>
    /// An unclosed string, bracketed name or block comment runs to the end of the batch in this
    /// stub, where SQL Server raises a syntax error.
    /// </summary>
    static List<Tok> Lex(string s)
    {
        var toks = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            char n = i + 1 < s.Length ? s[i + 1] : '\0';
            int st = i;
            if (char.IsWhiteSpace(c))
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                toks.Add(new Tok(T.Space, " "));
            }
            else if (c == '-' && n == '-')
            {
                while (i < s.Length && s[i] != '\n') i++;
                toks.Add(new Tok(T.Space, " "));
            }
            else if (c == '/' && n == '*')
            {
                int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = e < 0 ? s.Length : e + 2;
                toks.Add(new Tok(T.Space, " "));
            }
            else if (c == '\'' || ((c == 'N' || c == 'n') && n == '\''))
            {
                if (c != '\'') st = ++i;
                i++;
                while (i < s.Length)
                {
                    if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i += 2; else { i++; break; } }
                    else i++;
                }
                toks.Add(new Tok(T.Str, s[st..i]));
            }
            else if (c == '[' || c == '"')
            {
                int e = s.IndexOf(c == '[' ? ']' : '"', i + 1);
                i = e < 0 ? s.Length : e + 1;
                toks.Add(new Tok(T.Word, s[st..i]));
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                toks.Add(new Tok(T.Num, s[st..i]));
            }
            else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                toks.Add(new Tok(T.Word, s[st..i]));
            }
            else
            {
                i++;
                toks.Add(new Tok(T.Punct, c.ToString()));
            }
        }
        return toks;
    }

    static List<Tok> Sig(List<Tok> toks) => toks.Where(t => t.Type != T.Space).ToList();

    /// <summary>
    /// Splits a batch into statements: at semicolons, and where a statement keyword starts a new statement
    /// at the top level (T-SQL needs no separator between statements).
    /// </summary>
    static List<List<Tok>> Statements(List<Tok> toks)
    {
        var list = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0;
        string first = null, prev = null;
        bool values = false, fromSelect = false;
        void Flush()
        {
            if (cur.Any(t => t.Type != T.Space)) list.Add(cur);
            cur = new List<Tok>(); first = null; prev = null; values = false; fromSelect = false;
        }
        foreach (var t in toks)
        {
            if (t.Type == T.Space) { cur.Add(t); continue; }
            if (t.IsP("(")) depth++;
            if (t.IsP(")")) depth--;
            if (t.IsP(";") && depth == 0) { Flush(); continue; }
            if (t.Type == T.Word && depth == 0)
            {
                string w = t.Bare.ToLowerInvariant();
                bool part = (w == "select" && ((first == "insert" && !values && !fromSelect) || prev is "union" or "all" or "except" or "intersect"))
                            || (w == "set" && first == "update") || (w == "select" && first == "create");
                if (w == "select" && first == "insert") fromSelect = true;
                if (first != null && StartWords.Contains(w) && !part) Flush();
                first ??= w;
                if (w == "values") values = true;
            }
            cur.Add(t);
            prev = t.Type == T.Word ? t.Bare.ToLowerInvariant() : t.Text;
        }
        Flush();
        return list;
    }

    /// <summary>
    /// Names each top-level select item of the form t.col as col, so that ORDER BY col finds it, as in SQL
    /// Server (SQLite would call col ambiguous when more than one joined table has it).
    /// </summary>
    static List<Tok> AliasQualified(List<Tok> toks)
    {
        var res = new List<Tok>();
        var item = new List<Tok>();
        int depth = 0;
        bool inList = false;
        void EndItem()
        {
            var sig = Sig(item);
            if (sig.Count == 3 && sig[0].Type == T.Word && sig[1].IsP(".") && sig[2].Type == T.Word)
                res.AddRange(new[] { new Tok(T.Space, " "), new Tok(T.Word, "AS"), new Tok(T.Space, " "), sig[2], new Tok(T.Space, " ") });
            item.Clear();
        }
        foreach (var t in toks)
        {
            if (t.IsP("(")) depth++;
            if (t.IsP(")")) depth--;
            if (depth == 0 && inList && (t.IsP(",") || t.Is("from"))) { EndItem(); if (t.Is("from")) inList = false; }
            else if (inList && t.Type != T.Space) item.Add(t);
            if (depth == 0 && t.Is("select")) { inList = true; item.Clear(); }
            res.Add(t);
        }
        return res;
    }

    /// <summary>T-SQL statement to SQLite text; names the @variables it uses.</summary>
    static string ToSqlite(List<Tok> toks, List<string> vars, out bool sysDatabases)
    {
        sysDatabases = false;
        toks = AliasQualified(toks);
        var sb = new StringBuilder();
        var sig = Sig(toks);
        Tok Next(int i, int k)
        {
            for (int j = i + 1; j < toks.Count; j++)
                if (toks[j].Type != T.Space && --k == 0) return toks[j];
            return default;
        }
        int skip = 0;
        Tok last = default;
        for (int i = 0; i < toks.Count; i++)
        {
            var t = toks[i];
            if (skip > 0) { if (t.Type != T.Space) skip--; continue; }
            string text = t.Text;
            if (t.Type == T.Word)
            {
                // The dbo and shopdb_owner prefixes are dropped, so both reach the same table,
                // while SQL Server keeps them as separate schemas.
                if ((t.Is("dbo") || t.Is("shopdb_owner")) && Next(i, 1).IsP(".")) { skip = 1; continue; }
                if (t.Is("sys") && Next(i, 1).IsP(".") && Next(i, 2).Is("databases")) { text = "sys_databases"; skip = 2; sysDatabases = true; }
                else if (t.Is("isnull")) text = "ifnull";
                else if (t.Is("getdate") && Next(i, 1).IsP("(") && Next(i, 2).IsP(")")) { text = "datetime('now','localtime')"; skip = 2; }
                else if (t.Is("scope_identity") && Next(i, 1).IsP("(") && Next(i, 2).IsP(")")) { text = "last_insert_rowid()"; skip = 2; }
                else if (text.StartsWith('@') && !text.StartsWith("@@") && !vars.Contains(text)) vars.Add(text);
                if (last.Type == T.Num) sb.Append(' ');
            }
            sb.Append(text);
            if (t.Type != T.Space) last = t;
        }
        string sql = sb.ToString();
        if (sig.Count > 1 && sig[0].Is("create") && sig[1].Is("table"))
        {
            // Only an IDENTITY primary key becomes an autoincrement key, and decimal, numeric and
            // money columns become REAL, so their values come back as float, not as the exact
            // decimals SQL Server returns.
            sql = Regex.Replace(sql, @"\b(big)?int\]?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY(\s+CLUSTERED)?",
                "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[?\b(decimal|numeric|float|real|money)\b\]?(\s*\(\s*\d+\s*(,\s*\d+\s*)?\))?", "REAL", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(n?(var)?char|n?text)\b\]?(\s*\(\s*\d+\s*\))?", "$0 COLLATE CI", RegexOptions.IgnoreCase);
        }
        return sql;
    }

    #endregion

    #region Running

    public void ExecuteBatch(string batch, Dictionary<string, object> vars, List<Outcome> outs)
    {
        var toks = Lex(batch);
        var sig = Sig(toks);
        if (sig.Count > 1 && sig[0].Is("create") && (sig[1].Is("proc") || sig[1].Is("procedure")))
        {
            CreateProcedure(toks);
            outs.Add(new Outcome());
            return;
        }
        foreach (var st in Statements(toks)) Run(st, vars, outs);
    }

    void Run(List<Tok> st, Dictionary<string, object> vars, List<Outcome> outs)
    {
        var w = Sig(st);
        if (w[0].Is("set"))
        {
            if (w.Count > 1 && w[1].Text.StartsWith('@')) throw new SqlError(50000, "SET @variable is not supported by this stand-in.");
            return; // SET NOCOUNT and the other session options change nothing here
        }
        if (w[0].Is("create") && w.Count > 1 && w[1].Is("schema")) { outs.Add(new Outcome()); return; } // one schema for all
        if (w[0].Is("create") && w.Count > 2 && w[1].Is("database"))
        {
            CreateDatabase(w[2].Bare);
            outs.Add(new Outcome());
            return;
        }
        if (w[0].Is("backup"))
        {
            Backup(w, vars);
            outs.Add(new Outcome());
            return;
        }
        var names = new List<string>();
        string sql = ToSqlite(st, names, out bool sysDatabases);
        if (sysDatabases) FillSysDatabases();
        using var cmd = con.CreateCommand();
        cmd.CommandText = sql;
        foreach (var n in names)
        {
            if (!vars.TryGetValue(n, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{n}\".", 15);
            cmd.Parameters.AddWithValue(n, ToSqlite(v) ?? DBNull.Value);
        }
        try
        {
            using var r = cmd.ExecuteReader();
            if (r.FieldCount > 0)
            {
                var rs = Read(r);
                outs.Add(new Outcome { Rows = rs, CurCmd = 0xC1, Count = rs.Rows.Count });
            }
            else
            {
                ushort cur = w[0].Is("insert") ? (ushort)0xC3 : w[0].Is("delete") ? (ushort)0xC4 : w[0].Is("update") ? (ushort)0xC5 : (ushort)0;
                outs.Add(new Outcome { CurCmd = cur, Count = cur == 0 ? 0 : r.RecordsAffected });
            }
        }
        catch (SqliteException e)
        {
            var m = Regex.Match(e.Message, @"no such table: ([\w.]+)");
            if (m.Success) throw new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.");
            m = Regex.Match(e.Message, @"no such column: ([\w.]+)");
            if (m.Success) throw new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.");
            // Errors other than a missing table or column get number 50000 and SQLite's wording,
            // not SQL Server's error numbers.
            throw new SqlError(50000, e.Message.Replace("SQLite Error", "Error"));
        }
    }

    static object ToSqlite(object v) => v switch
    {
        null => null,
        bool b => b ? 1L : 0L,
        decimal d => (double)d,
        float f => (double)f,
        DateTime d => d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", Inv),
        int i => (long)i,
        short s => (long)s,
        byte b => (long)b,
        _ => v
    };

    /// <summary>
    /// sys.databases here has only name and database_id, and the ids are positions in this list,
    /// with user databases in name order, so adding a database can change the ids of others; SQL
    /// Server keeps each database's id from its creation.
    /// </summary>
    void FillSysDatabases()
    {
        var names = SystemDatabases.Concat(Directory.GetFiles(Config.Folder, "*.db")
            .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)).ToList();
        using var cmd = con.CreateCommand();
        cmd.CommandText = "CREATE TEMP TABLE IF NOT EXISTS sys_databases (name nvarchar(128), database_id int); DELETE FROM sys_databases;";
        cmd.ExecuteNonQuery();
        cmd.CommandText = "INSERT INTO sys_databases VALUES ($n, $i)";
        var pn = cmd.Parameters.Add("$n", SqliteType.Text);
        var pi = cmd.Parameters.Add("$i", SqliteType.Integer);
        for (int i = 0; i < names.Count; i++)
        {
            pn.Value = names[i];
            pi.Value = i + 1;
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>BACKUP DATABASE x TO DISK = path: a consistent copy of the database in the file at path.</summary>
    void Backup(List<Tok> w, Dictionary<string, object> vars)
    {
        string Value(Tok t) => t.Text.StartsWith('@') ? Convert.ToString(vars.GetValueOrDefault(t.Text), Inv)
            : t.Type == T.Str ? t.Text[1..^1].Replace("''", "'") : t.Bare;
        int to = w.FindIndex(t => t.Is("to"));
        // Anything after the path, such as WITH options, is ignored by this stub.
        if (w.Count < 7 || !w[1].Is("database") || to != 3 || !w[4].Is("disk"))
            throw new SqlError(102, "Incorrect syntax near 'BACKUP'.", 15);
        string db = Value(w[2]);
        // The server's paths are Windows paths: backslashes separate folders.
        string path = Value(w[6]).Replace('\\', '/');
        string file = DatabaseFile(db) ?? throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        try
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path)))) throw new DirectoryNotFoundException();
            using var src = new SqliteConnection("Data Source=" + file);
            using var dst = new SqliteConnection("Data Source=" + path);
            src.Open();
            dst.Open();
            src.BackupDatabase(dst);
        }
        catch (Exception e) when (e is not SqlError)
        {
            // Every failure, not only a missing folder, is reported as error 3201 with the
            // path-not-found text, where SQL Server reports the operating system's actual error.
            throw new SqlError(3201, $"Cannot open backup device '{Value(w[6])}'. Operating system error 3(The system cannot find the path specified.).");
        }
    }

    static ResultSet Read(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var rs = new ResultSet { Names = new string[n], Kinds = new Kind[n] };
        var decl = new string[n];
        for (int i = 0; i < n; i++)
        {
            rs.Names[i] = r.GetName(i);
            try { decl[i] = r.GetDataTypeName(i); } catch (Exception) { decl[i] = null; }
            // Names that SQLite gives when a column has no declared type are in capitals: those declare nothing.
            if (decl[i] is "INTEGER" or "REAL" or "TEXT" or "BLOB") decl[i] = null;
        }
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rs.Rows.Add(row);
        }
        for (int i = 0; i < n; i++) rs.Kinds[i] = KindOf(decl[i]?.ToLowerInvariant(), rs.Rows.Select(x => x[i]).Where(v => v != null).ToList());
        return rs;
    }

    static readonly Regex DateText = new(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}(:\d{2}(\.\d+)?)?)?$");

    /// <summary>A column's TDS type: from its declared type where that says bit, date or text, else from its values.</summary>
    static Kind KindOf(string decl, List<object> values)
    {
        if (decl != null && decl.Contains("bit")) return Kind.Bit;
        if (decl != null && (decl.Contains("date") || decl.Contains("time"))) return Kind.DateTime;
        if (decl != null && (decl.Contains("char") || decl.Contains("text"))) return Kind.NVarChar;
        if (values.Any(v => v is string || v is byte[]))
            return decl == null && values.All(v => v is string s && DateText.IsMatch(s)) ? Kind.DateTime : Kind.NVarChar;
        if (values.Any(v => v is double)) return Kind.Float;
        // A bigint column whose values all fit in 32 bits, or an empty one, is sent as int, where
        // SQL Server keeps the declared type.
        if (values.Count > 0) return values.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? Kind.Int : Kind.BigInt;
        if (decl != null && decl.Contains("int")) return Kind.Int;
        return decl == "real" ? Kind.Float : Kind.NVarChar;
    }

    #endregion

    #region Stored procedures

    void EnsureProcTable()
    {
        using var cmd = con.CreateCommand();
        cmd.CommandText = "CREATE TABLE IF NOT EXISTS __proc (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)";
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The body is kept as text and later run as plain statements, so control flow such as IF or
    /// WHILE is not supported, and ALTER PROCEDURE is not recognised, unlike in SQL Server.
    /// </summary>
    void CreateProcedure(List<Tok> toks)
    {
        var sig = Sig(toks);
        int k = 2;
        if (sig.Count > k + 1 && sig[k + 1].IsP(".")) k += 2;
        string name = sig[k].Bare;
        int asAt = -1, depth = 0, seen = 0;
        for (int i = 0; i < toks.Count && asAt < 0; i++)
        {
            if (toks[i].Type == T.Space) continue;
            if (toks[i].IsP("(")) depth++;
            if (toks[i].IsP(")")) depth--;
            if (++seen > k + 1 && depth == 0 && toks[i].Is("as")) asAt = i;
        }
        if (asAt < 0) throw new SqlError(102, $"Incorrect syntax near '{name}'.", 15);
        int paramStart = toks.IndexOf(sig[k]) + 1;
        string prms = string.Concat(toks.Skip(paramStart).Take(asAt - paramStart).Select(t => t.Text)).Trim();
        if (prms.StartsWith('(') && prms.EndsWith(')')) prms = prms[1..^1];
        string body = string.Concat(toks.Skip(asAt + 1).Select(t => t.Text));
        EnsureProcTable();
        using var cmd = con.CreateCommand();
        cmd.CommandText = "INSERT INTO __proc VALUES ($n, $p, $b)";
        cmd.Parameters.AddWithValue("$n", name);
        cmd.Parameters.AddWithValue("$p", prms);
        cmd.Parameters.AddWithValue("$b", body);
        try { cmd.ExecuteNonQuery(); }
        catch (SqliteException) { throw new SqlError(2714, $"There is already an object named '{name}' in the database."); }
    }

    /// <summary>Runs a stored procedure with the parameters passed and the defaults of the rest.</summary>
    public void CallProcedure(string name, Dictionary<string, object> passed, List<Outcome> outs)
    {
        name = name.Split('.').Last().Trim('[', ']');
        EnsureProcTable();
        string prms, body;
        using (var cmd = con.CreateCommand())
        {
            cmd.CommandText = "SELECT params, body FROM __proc WHERE name = $n";
            cmd.Parameters.AddWithValue("$n", name);
            using var r = cmd.ExecuteReader();
            if (!r.Read()) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
            prms = r.GetString(0);
            body = r.GetString(1);
        }
        var vars = NewVars();
        foreach (var decl in SplitTop(Lex(prms)))
        {
            var d = Sig(decl);
            if (d.Count == 0) continue;
            string pname = d[0].Text;
            int eq = d.FindIndex(t => t.IsP("="));
            string type = string.Concat(d.Skip(1).Take((eq < 0 ? d.Count : eq) - 1).Select(t => t.Text));
            if (passed.TryGetValue(pname, out var v)) vars[pname] = Coerce(v, type);
            else if (eq >= 0) vars[pname] = Coerce(Literal(d[eq + 1]), type);
            else throw new SqlError(201, $"Procedure or function '{name}' expects parameter '{pname}', which was not supplied.");
        }
        foreach (var p in passed.Keys.Where(p => !vars.ContainsKey(p)))
            throw new SqlError(8145, $"{p} is not a parameter for procedure {name}.");
        var toks = Lex(body);
        var sig = Sig(toks);
        if (sig.Count > 1 && sig[0].Is("begin") && sig[^1].Is("end"))
            toks = toks.Skip(toks.IndexOf(sig[0]) + 1).Take(toks.LastIndexOf(sig[^1]) - toks.IndexOf(sig[0]) - 1).ToList();
        foreach (var st in Statements(toks)) Run(st, vars, outs);
    }

    static List<List<Tok>> SplitTop(List<Tok> toks)
    {
        var parts = new List<List<Tok>> { new() };
        int depth = 0;
        foreach (var t in toks)
        {
            if (t.IsP("(")) depth++;
            if (t.IsP(")")) depth--;
            if (t.IsP(",") && depth == 0) parts.Add(new List<Tok>());
            else parts[^1].Add(t);
        }
        return parts;
    }

    static object Literal(Tok t) => t.Type switch
    {
        T.Num => t.Text.Contains('.') ? double.Parse(t.Text, Inv) : long.Parse(t.Text, Inv),
        T.Str => t.Text[1..^1].Replace("''", "'"),
        _ => null
    };

    /// <summary>Converts a value to the type that the procedure declares for it, as SQL Server does.</summary>
    static object Coerce(object v, string type)
    {
        if (v == null) return null;
        string t = type.ToLowerInvariant();
        if (t.StartsWith("bit") || t.Contains("int"))
        {
            // A value that cannot be converted throws a .NET exception rather than a SqlError, so
            // the client gets no conversion error as it would from SQL Server.
            long n = v is string s ? (s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : s.Equals("false", StringComparison.OrdinalIgnoreCase) ? 0
                : (long)decimal.Parse(s, Inv)) : Convert.ToInt64(v, Inv);
            return t.StartsWith("bit") ? (n != 0 ? 1L : 0L) : n;
        }
        if (t.StartsWith("decimal") || t.StartsWith("numeric") || t.StartsWith("float") || t.StartsWith("real") || t.Contains("money"))
            return Convert.ToDouble(v, Inv);
        if (t.Contains("date") || t.Contains("time"))
            return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, Inv), Inv);
        // Text is kept whole here, while SQL Server cuts a parameter to its declared length.
        return v is string ? v : Convert.ToString(ToSqlite(v), Inv);
    }

    #endregion
}
