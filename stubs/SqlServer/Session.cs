// Part of the SQL Server stand-in: one client connection. It turns the T-SQL that the program
// sends into SQLite's dialect, runs it on the login's database file and answers in TDS tokens.
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer;

public class Session
{
    private readonly TcpClient client;
    private readonly string dataFolder;
    private string database;
    // The connection of an open BEGIN TRANSACTION, until COMMIT or ROLLBACK; with XACT_ABORT ON,
    // an error rolls it back, as SQL Server does.
    private SqliteConnection transaction;
    private bool xactAbort;

    public Session(TcpClient client, string dataFolder)
    {
        this.client = client;
        this.dataFolder = dataFolder;
    }

    private static string DatabaseFile(string dataFolder, string database)
    {
        return Path.Combine(dataFolder, database + ".db");
    }

    public static string ConnectionString(string dataFolder, string database, SqliteOpenMode mode = SqliteOpenMode.ReadWriteCreate)
    {
        return new SqliteConnectionStringBuilder { DataSource = DatabaseFile(dataFolder, database), Mode = mode, Pooling = false }.ToString();
    }

    public void Run()
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                while (true)
                {
                    var (type, payload) = Tds.ReadMessage(stream);
                    if (payload == null)
                    {
                        return;
                    }
                    var reply = new MemoryStream();
                    var w = new BinaryWriter(reply, Encoding.Unicode);
                    switch (type)
                    {
                        case Tds.PreLogin:
                            w.Write(Tds.PreLoginReply());
                            break;
                        case Tds.Login7:
                            Login(w, Tds.LoginDatabase(payload));
                            break;
                        case Tds.SqlBatch:
                            int headers = BitConverter.ToInt32(payload, 0);
                            Execute(w, Encoding.Unicode.GetString(payload, headers, payload.Length - headers), new List<(string, object)>(), false);
                            break;
                        case Tds.Rpc:
                            Rpc(w, payload);
                            break;
                        case Tds.Attention:
                            Tds.Done(w, 0xFD, Tds.DoneAttention, 0, 0);
                            break;
                    }
                    Tds.WriteMessage(stream, reply.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                transaction?.Dispose();
            }
        }
    }

    private void Login(BinaryWriter w, string database)
    {
        database = database.Length == 0 ? "master" : database;
        if (!File.Exists(DatabaseFile(dataFolder, database)))
        {
            Tds.Error(w, 4060, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            Tds.Done(w, 0xFD, Tds.DoneError, 0, 0);
            return;
        }
        this.database = database;
        Tds.LoginAck(w, database);
    }

    // Each statement opens the database anew, so that a database dropped and created again is
    // the new one.
    private SqliteConnection Open()
    {
        var db = new SqliteConnection(ConnectionString(dataFolder, database, SqliteOpenMode.ReadWrite));
        db.Open();
        // What SQLite lacks of the T-SQL that the reports' ORDER BY uses.
        db.CreateFunction("tsql_left", (string s, long n) => n < 0 ? throw new SqliteException("Invalid length parameter passed to the LEFT or SUBSTRING function.", 1) : s?.Substring(0, (int)Math.Min(n, s.Length)));
        db.CreateFunction("LEN", (string s) => s?.TrimEnd(' ').Length);
        db.CreateFunction("PATINDEX", (string pattern, string s) => s == null ? (long?)null : PatIndex(pattern, s));
        // Only text that parses as a whole integer converts, so a value such as 12.5 throws here,
        // whereas SQL Server's CONVERT(INT, 12.5) truncates a decimal or float to 12.
        db.CreateFunction("tsql_int", (object v) => v == null || v is DBNull ? (long?)null
            : long.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture).Trim(), out long n) && n is >= int.MinValue and <= int.MaxValue ? n
            : throw new SqliteException($"Conversion failed when converting the nvarchar value '{v}' to data type int.", 1));
        return db;
    }

    // sp_executesql (ProcID 10): the statement, the parameters' declaration, then their values.
    private void Rpc(BinaryWriter w, byte[] payload)
    {
        var r = new BinaryReader(new MemoryStream(payload));
        r.ReadBytes(r.ReadInt32() - 4);
        ushort nameLength = r.ReadUInt16();
        string proc = nameLength == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16();
        var parameters = new List<(string Name, object Value)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            parameters.Add(Tds.ReadParameter(r));
        }
        // Any name but sp_executesql gets error 2812 here, including one saved by CREATE
        // PROCEDURE, whereas SQL Server runs stored procedures.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || parameters.Count == 0)
        {
            Tds.Error(w, 2812, $"Could not find stored procedure '{proc}'.");
            Tds.Done(w, 0xFE, Tds.DoneError, 0, 0);
            return;
        }
        Execute(w, (string)parameters[0].Value, parameters.Skip(2).ToList(), true);
    }

    private void Execute(BinaryWriter w, string sql, List<(string Name, object Value)> parameters, bool inProc)
    {
        byte done = inProc ? (byte)0xFF : (byte)0xFD;
        try
        {
            ushort command = 0;
            long rows = RunStatement(w, sql, parameters, ref command);
            Tds.Done(w, done, rows >= 0 ? Tds.DoneCount : (ushort)0, command, Math.Max(rows, 0));
        }
        catch (Exception ex) when (ex is SqliteException or InvalidOperationException or FormatException or InvalidCastException or OverflowException)
        {
            if (xactAbort && transaction != null)
            {
                EndTransaction("ROLLBACK");
            }
            string message = Regex.Replace(ex.Message, @"^SQLite Error \d+: '(.*)'\.?$", "$1", RegexOptions.Singleline);
            // Every failure goes out as number 50000, not SQL Server's own number for the fault,
            // so a client that tests the error number (such as 2627 for a duplicate key) sees
            // something else.
            Tds.Error(w, 50000, message);
            Tds.Done(w, done, Tds.DoneError, 0, 0);
        }
        if (inProc)
        {
            w.Write((byte)0x79);
            w.Write(0);
            Tds.Done(w, 0xFE, 0, 0xE0, 0);
        }
    }

    // Runs one statement; returns the rows it read or changed, or -1 where there is no count.
    private long RunStatement(BinaryWriter w, string sql, List<(string Name, object Value)> parameters, ref ushort command)
    {
        // Only a bracketed name is recognised; CREATE DATABASE Shop without brackets goes on to
        // SQLite and fails there, though SQL Server accepts it.
        Match database = Regex.Match(sql, @"^\s*(CREATE|DROP)\s+DATABASE\s+\[((?:[^\]]|\]\])+)\]", RegexOptions.IgnoreCase);
        if (database.Success)
        {
            string name = database.Groups[2].Value.Replace("]]", "]");
            string file = DatabaseFile(dataFolder, name);
            bool create = database.Groups[1].Value.Equals("CREATE", StringComparison.OrdinalIgnoreCase);
            if (create == File.Exists(file) || name.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(create
                    ? $"Database '{name}' already exists. Choose a different database name."
                    : $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
            }
            if (create)
            {
                using var created = new SqliteConnection(ConnectionString(dataFolder, name));
                created.Open();
            }
            else
            {
                File.Delete(file);
            }
            return -1;
        }
        Match tran = Regex.Match(sql, @"^\s*(SET\s+XACT_ABORT\s+(ON|OFF)\s*)?((BEGIN|COMMIT|ROLLBACK)\s+TRAN(SACTION)?)?\s*;?\s*$", RegexOptions.IgnoreCase);
        if (tran.Success && (tran.Groups[1].Success || tran.Groups[3].Success))
        {
            if (tran.Groups[2].Success)
            {
                xactAbort = tran.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
            }
            string verb = tran.Groups[4].Value.ToUpperInvariant();
            if (verb == "BEGIN")
            {
                transaction = Open();
                using SqliteCommand begin = transaction.CreateCommand();
                begin.CommandText = "BEGIN";
                begin.ExecuteNonQuery();
            }
            else if (verb.Length > 0)
            {
                EndTransaction(verb);
            }
            return -1;
        }
        using SqliteConnection owned = transaction == null ? Open() : null;
        SqliteConnection db = owned ?? transaction;
        using SqliteCommand cmd = db.CreateCommand();
        Match procedure = Regex.Match(sql, @"^\s*CREATE\s+PROC(EDURE)?\s+(\[dbo\]\.)?\[?(\w+)\]?", RegexOptions.IgnoreCase);
        if (procedure.Success)
        {
            // Kept as its definition: nothing here calls a procedure.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS sys_procedures(name TEXT PRIMARY KEY, definition TEXT); INSERT INTO sys_procedures VALUES(@name, @definition)";
            cmd.Parameters.AddWithValue("@name", procedure.Groups[3].Value);
            cmd.Parameters.AddWithValue("@definition", sql);
            cmd.ExecuteNonQuery();
            return -1;
        }
        cmd.CommandText = ToSqlite(sql);
        foreach (var (name, value) in parameters)
        {
            cmd.Parameters.AddWithValue(name, value);
        }
        using SqliteDataReader reader = cmd.ExecuteReader();
        if (reader.FieldCount == 0)
        {
            // Any statement without result columns, UPDATE or DELETE alike, is reported as an
            // INSERT, whereas SQL Server's DONE token names the statement's own kind.
            command = Tds.CmdInsert;
            return reader.RecordsAffected;
        }
        var columns = Enumerable.Range(0, reader.FieldCount).Select(i => (reader.GetName(i), Tds.ColumnFor(reader.GetDataTypeName(i)))).ToList();
        Tds.ColumnMetadata(w, columns);
        long count = 0;
        while (reader.Read())
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                Tds.RowValue(w, columns[i].Item2, reader.GetValue(i));
            }
            count++;
        }
        command = Tds.CmdSelect;
        return count;
    }

    private void EndTransaction(string verb)
    {
        if (transaction == null)
        {
            throw new InvalidOperationException($"The {verb} TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        }
        using SqliteConnection db = transaction;
        transaction = null;
        using SqliteCommand end = db.CreateCommand();
        end.CommandText = verb;
        end.ExecuteNonQuery();
    }

    // The T-SQL that the program's statements use and SQLite lacks.
    public static string ToSqlite(string sql)
    {
        sql = Regex.Replace(sql, @"\[dbo\]\.", "", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
        // Seed and increment are dropped: SQL Server's IDENTITY(100,5) numbers rows 100, 105 and
        // so on, while AUTOINCREMENT here starts at 1 and steps by 1.
        sql = Regex.Replace(sql, @"\[int\]\s*IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s*NOT\s+NULL)?", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", RegexOptions.IgnoreCase);
        // SQL Server compares text without regard to case.
        sql = Regex.Replace(sql, @"(n?(var)?char\])(\s*\(\s*\d+\s*\))?", "$1$3 COLLATE NOCASE", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bLEFT\s*\(", "tsql_left(", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*INT\s*,", "tsql_int(", RegexOptions.IgnoreCase);
        return sql;
    }

    // The 1-based place of the first match of a T-SQL LIKE pattern ('%', '_', '[...]'), or 0.
    private static long PatIndex(string pattern, string s)
    {
        string inner = pattern.Trim('%');
        var regex = new StringBuilder();
        for (int i = 0; i < inner.Length; i++)
        {
            char c = inner[i];
            int close = c == '[' ? inner.IndexOf(']', i + 1) : -1;
            if (close > 0)
            {
                regex.Append(inner, i, close - i + 1);
                i = close;
            }
            else
            {
                regex.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            }
        }
        string anchored = (pattern.StartsWith('%') ? "" : "^") + regex + (pattern.EndsWith('%') ? "" : "$");
        Match m = Regex.Match(s, anchored, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        return m.Success ? m.Index + 1 : 0;
    }
}
