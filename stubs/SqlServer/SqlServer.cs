/*
 * SqlServer: a stand-in for SQL Server (not the server). It serves the design plug-in's catalog reads
 * (001's Helper.GetProcedureNames and GetProcedureParameters) and nothing else. It listens on 127.0.0.1
 * and speaks the part of TDS 7.4 that Mono's SqlClient uses for them: PRELOGIN (encryption not
 * supported), LOGIN7, a SQL batch and an RPC request. Each login opens a MariaDB connection
 * (MySqlConnector) as the login's user, with its password, to its database; the procedure-name batch is
 * answered from information_schema.ROUTINES, sp_procedure_params_rowset from information_schema.PARAMETERS.
 * A failed login or any other request is answered with an ERROR token (the client's SqlException).
 * Settings (environment): MSS_SQL_PORT (1433), MSS_DB_SERVER (127.0.0.1), MSS_DB_PORT (3306).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

/// <summary>
/// Imitates SQL Server's network endpoint only as far as a client's catalog reads need. Main
/// accepts loopback connections and runs each as a Session on a background thread. The Session
/// reads whole TDS messages and answers pre-login and login. It then serves two catalog requests
/// from a MariaDB connection opened at login with the client's own user, password and database.
/// Each answer is built in memory first, then split into packets no larger than the packet size
/// agreed at login. Unlike SQL Server, it executes no T-SQL at all.
/// </summary>
public static class SqlServer
{
    public static void Main()
    {
        int port = int.Parse(Setting("MSS_SQL_PORT", "1433"));
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(new Session(client).Run) { IsBackground = true }.Start();
        }
    }

    internal static string Setting(string name, string value)
    {
        string set = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(set) ? value : set;
    }
}

/// <summary>A result column: its TDS type (NVARCHAR, INTN or BITN) and, for the last two, its size.</summary>
class Column
{
    public const byte NVarChar = 0xE7, IntN = 0x26, BitN = 0x68;
    public readonly string Name;
    public readonly byte Type, Size;

    public Column(string name, byte type = NVarChar, byte size = 0)
    {
        Name = name;
        Type = type;
        Size = size;
    }
}

/// <summary>One client connection: its TDS messages in, the answers out.</summary>
class Session
{
    const byte Batch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login = 0x10, PreLogin = 0x12;
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    // SQL_Latin1_General_CP1_CI_AS: LCID 1033, sort order 52, code page 1252.
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Encoding Ansi = Encoding.GetEncoding(1252);

    static readonly Column[] ParameterColumns =
    {
        new Column("PROCEDURE_CATALOG"), new Column("PROCEDURE_SCHEMA"), new Column("PROCEDURE_NAME"), new Column("PARAMETER_NAME"),
        new Column("ORDINAL_POSITION", Column.IntN, 2), new Column("PARAMETER_TYPE", Column.IntN, 2),
        new Column("PARAMETER_HASDEFAULT", Column.IntN, 1), new Column("PARAMETER_DEFAULT"), new Column("IS_NULLABLE", Column.BitN, 1),
        new Column("DATA_TYPE", Column.IntN, 2), new Column("CHARACTER_MAXIMUM_LENGTH", Column.IntN, 4),
        new Column("CHARACTER_OCTET_LENGTH", Column.IntN, 4), new Column("NUMERIC_PRECISION", Column.IntN, 2),
        new Column("NUMERIC_SCALE", Column.IntN, 2), new Column("DESCRIPTION"), new Column("TYPE_NAME"), new Column("LOCAL_TYPE_NAME")
    };

    // MariaDB's data types as SQL Server's type names, with their OLE DB type numbers (DATA_TYPE).
    static readonly Dictionary<string, KeyValuePair<string, short>> Types = new Dictionary<string, KeyValuePair<string, short>>();

    static Session()
    {
        string[][] types =
        {
            new[] { "int", "3", "int", "integer", "mediumint" }, new[] { "bigint", "20", "bigint" },
            new[] { "smallint", "2", "smallint" }, new[] { "tinyint", "17", "tinyint" }, new[] { "bit", "11", "bit" },
            new[] { "decimal", "131", "decimal", "numeric" }, new[] { "real", "4", "float" }, new[] { "float", "5", "double" },
            new[] { "datetime", "135", "date", "datetime", "timestamp", "time" }, new[] { "char", "129", "char" },
            new[] { "varchar", "129", "varchar", "enum", "set" }, new[] { "text", "129", "tinytext", "text", "mediumtext", "longtext" },
            new[] { "binary", "128", "binary" }, new[] { "varbinary", "128", "varbinary" },
            new[] { "image", "128", "tinyblob", "blob", "mediumblob", "longblob" }
        };
        foreach (string[] type in types)
            for (int i = 2; i < type.Length; i++)
                Types[type[i]] = new KeyValuePair<string, short>(type[0], short.Parse(type[1]));
    }

    readonly TcpClient client;
    readonly NetworkStream stream;
    MySqlConnection db;
    int packetSize = 4096;

    public Session(TcpClient client)
    {
        this.client = client;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            byte type;
            byte[] message;
            while ((message = Read(out type)) != null)
            {
                var answer = new MemoryStream();
                var w = new BinaryWriter(answer);
                bool loggedIn = true;
                if (type == PreLogin) WritePreLogin(w);
                else if (type == Login) loggedIn = LogIn(message, w);
                else if (type == Batch || type == Rpc) Serve(type, message, w);
                else if (type == Attention) WriteDone(w, Done, 0x20, 0, 0);
                else return;
                Send(answer.ToArray());
                if (!loggedIn) return;
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            if (db != null) db.Dispose();
            client.Close();
        }
    }

    /// <summary>A whole message: its packets up to the one marked last.</summary>
    byte[] Read(out byte type)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!Fill(header)) return null;
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(body)) return null;
            message.Write(body, 0, body.Length);
        } while ((header[1] & 1) == 0);
        return message.ToArray();
    }

    bool Fill(byte[] buffer)
    {
        for (int at = 0, n; at < buffer.Length; at += n)
            if ((n = stream.Read(buffer, at, buffer.Length - at)) == 0) return false;
        return true;
    }

    void Send(byte[] data)
    {
        int chunk = packetSize - 8;
        byte id = 1;
        for (int at = 0; ; at += chunk)
        {
            int n = Math.Min(chunk, data.Length - at);
            bool last = at + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = id++;
            Buffer.BlockCopy(data, at, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
            if (last) return;
        }
    }

    // Options VERSION (11.0), ENCRYPTION (2: not supported), INSTOPT and MARS (off), each by its offset.
    static void WritePreLogin(BinaryWriter w)
    {
        byte[] tokens = { 0, 1, 2, 4 };
        byte[][] values = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        int offset = tokens.Length * 5 + 1;
        for (int i = 0; i < tokens.Length; i++)
        {
            w.Write(tokens[i]);
            w.Write(new[] { (byte)(offset >> 8), (byte)offset, (byte)0, (byte)values[i].Length });
            offset += values[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (byte[] value in values)
            w.Write(value);
    }

    /// <summary>LOGIN7: the user, password and database open the MariaDB connection, or the login fails.</summary>
    bool LogIn(byte[] message, BinaryWriter w)
    {
        string user = Field(message, 40), database = Field(message, 68);
        var password = new byte[BitConverter.ToUInt16(message, 46) * 2];
        for (int i = 0, at = BitConverter.ToUInt16(message, 44); i < password.Length; i++)
        {
            int b = message[at + i] ^ 0xA5;
            password[i] = (byte)(b << 4 | b >> 4);
        }
        var builder = new MySqlConnectionStringBuilder
        {
            Server = SqlServer.Setting("MSS_DB_SERVER", "127.0.0.1"),
            Port = uint.Parse(SqlServer.Setting("MSS_DB_PORT", "3306")),
            UserID = user,
            Password = Encoding.Unicode.GetString(password),
            Database = database
        };
        db = new MySqlConnection(builder.ConnectionString);
        try
        {
            db.Open();
        }
        catch (MySqlException e)
        {
            WriteError(w, 18456, 14, "Login failed for user '" + user + "'. " + e.Message);
            WriteDone(w, Done, 0x02, 0, 0);
            return false;
        }
        WriteEnvChange(w, 1, database, "master");
        w.Write((byte)0xE3);
        w.Write((ushort)8);
        w.Write((byte)7);
        w.Write((byte)5);
        w.Write(Collation);
        w.Write((byte)0);
        WriteEnvChange(w, 2, "us_english", "");
        var ack = new BinaryWriter(new MemoryStream());
        ack.Write((byte)1);
        ack.Write(new byte[] { 0x74, 0, 0, 4 });
        WriteBVarChar(ack, "SQL Server stand-in");
        ack.Write(new byte[] { 11, 0, 0, 0 });
        WriteToken(w, 0xAD, ack);
        int size = BitConverter.ToInt32(message, 8);
        WriteEnvChange(w, 4, size.ToString(), packetSize.ToString());
        WriteDone(w, Done, 0, 0, 0);
        packetSize = Math.Min(size, 4096);
        return true;
    }

    static string Field(byte[] message, int at)
    {
        return Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, at), BitConverter.ToUInt16(message, at + 2) * 2);
    }

    /// <summary>A SQL batch or an RPC request, after their ALL_HEADERS.</summary>
    void Serve(byte type, byte[] message, BinaryWriter w)
    {
        byte done = type == Batch ? Done : DoneProc;
        try
        {
            int at = BitConverter.ToInt32(message, 0);
            if (type == Batch)
            {
                string text = Encoding.Unicode.GetString(message, at, message.Length - at);
                // Unlike SQL Server, the batch text is never executed. Any batch that names both
                // sysobjects and IsProcedure gets the same one-column "name" table of the current
                // MariaDB database's procedures, whatever columns or filters the batch asks for.
                if (text.IndexOf("sysobjects", StringComparison.OrdinalIgnoreCase) < 0 || text.IndexOf("IsProcedure", StringComparison.OrdinalIgnoreCase) < 0)
                    throw new NotSupportedException("The SQL Server stand-in serves no such batch: " + text);
                var names = Query("SELECT ROUTINE_NAME FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ROUTINE_NAME", null,
                    r => new object[] { r.GetString(0) });
                WriteTable(w, new[] { new Column("name") }, names);
                WriteDone(w, Done, 0x10, 0xC1, names.Count);
                return;
            }
            var request = new RpcReader(message, at);
            string procedure = request.Procedure;
            Dictionary<string, string> parameters = request.Parameters();
            string name;
            if (!procedure.EndsWith("sp_procedure_params_rowset", StringComparison.OrdinalIgnoreCase) || !parameters.TryGetValue("@procedure_name", out name))
                throw new NotSupportedException("The SQL Server stand-in serves no procedure " + procedure + " with these parameters.");
            var rows = Query("SELECT SPECIFIC_SCHEMA, SPECIFIC_NAME, PARAMETER_NAME, ORDINAL_POSITION, PARAMETER_MODE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, " +
                "CHARACTER_OCTET_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @procedure AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION",
                name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']'), ParameterRow);
            WriteTable(w, ParameterColumns, rows);
            WriteDone(w, DoneInProc, 0x11, 0xC1, rows.Count);
            w.Write((byte)0x79);
            w.Write(0);
            WriteDone(w, DoneProc, 0, 0xE0, 0);
        }
        catch (Exception e)
        {
            // Every failure, an unsupported request or a MariaDB error alike, is reported as error
            // 50000 at severity 16. SQL Server gives each kind of error its own number.
            WriteError(w, 50000, 16, e.Message);
            WriteDone(w, done, 0x02, 0, 0);
        }
    }

    // A row of sp_procedure_params_rowset; MariaDB's OUT parameter RETURN_VALUE is the return value.
    static object[] ParameterRow(MySqlDataReader r)
    {
        string name = r.GetString(2), mode = r.GetString(4);
        KeyValuePair<string, short> type;
        if (!Types.TryGetValue(r.GetString(5).ToLowerInvariant(), out type))
            type = new KeyValuePair<string, short>("sql_variant", 12);
        int direction = mode == "IN" ? 1 : mode == "INOUT" ? 3 : name == "RETURN_VALUE" ? 4 : 2;
        // Several values are fixed, where SQL Server reports each parameter's own. The schema is
        // always "dbo", and the MariaDB schema goes into PROCEDURE_CATALOG instead.
        // PARAMETER_HASDEFAULT is always 0, IS_NULLABLE is always true and DESCRIPTION is null.
        // TYPE_NAME and LOCAL_TYPE_NAME both carry the mapped SQL Server name.
        return new object[]
        {
            r.GetString(0), "dbo", r.GetString(1), "@" + name, r[3], direction, 0, null, true, type.Value,
            Length(r[6]), Length(r[7]), Nullable(r[8]), Nullable(r[9]), null, type.Key, type.Key
        };
    }

    static object Length(object value)
    {
        return value is DBNull ? null : (object)Math.Min(Convert.ToInt64(value), int.MaxValue);
    }

    static object Nullable(object value)
    {
        return value is DBNull ? null : value;
    }

    List<object[]> Query(string sql, string procedure, Func<MySqlDataReader, object[]> row)
    {
        var rows = new List<object[]>();
        using (var command = new MySqlCommand(sql, db))
        {
            command.Parameters.AddWithValue("@procedure", procedure);
            using (MySqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(row(reader));
        }
        return rows;
    }

    static void WriteTable(BinaryWriter w, Column[] columns, List<object[]> rows)
    {
        w.Write((byte)0x81);
        w.Write((ushort)columns.Length);
        foreach (Column column in columns)
        {
            w.Write(0u);
            w.Write((ushort)1);
            w.Write(column.Type);
            if (column.Type == Column.NVarChar)
            {
                w.Write((ushort)8000);
                w.Write(Collation);
            }
            else w.Write(column.Size);
            WriteBVarChar(w, column.Name);
        }
        foreach (object[] row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i].Type == Column.NVarChar)
                {
                    byte[] text = row[i] == null ? null : Encoding.Unicode.GetBytes((string)row[i]);
                    w.Write((ushort)(text == null ? 0xFFFF : text.Length));
                    if (text != null) w.Write(text);
                }
                else if (row[i] == null) w.Write((byte)0);
                else
                {
                    long value = Convert.ToInt64(row[i]);
                    w.Write(columns[i].Size);
                    for (int b = 0; b < columns[i].Size; b++)
                        w.Write((byte)(value >> 8 * b));
                }
            }
        }
    }

    static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    static void WriteError(BinaryWriter w, int number, byte severity, string text)
    {
        var error = new BinaryWriter(new MemoryStream());
        error.Write(number);
        error.Write((byte)1);
        error.Write(severity);
        error.Write((ushort)text.Length);
        error.Write(Encoding.Unicode.GetBytes(text));
        WriteBVarChar(error, "SqlServer");
        WriteBVarChar(error, "");
        error.Write(1);
        WriteToken(w, 0xAA, error);
    }

    static void WriteEnvChange(BinaryWriter w, byte type, string value, string old)
    {
        var change = new BinaryWriter(new MemoryStream());
        change.Write(type);
        WriteBVarChar(change, value);
        WriteBVarChar(change, old);
        WriteToken(w, 0xE3, change);
    }

    static void WriteToken(BinaryWriter w, byte token, BinaryWriter body)
    {
        byte[] bytes = ((MemoryStream)body.BaseStream).ToArray();
        w.Write(token);
        w.Write((ushort)bytes.Length);
        w.Write(bytes);
    }

    static void WriteBVarChar(BinaryWriter w, string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    /// <summary>An RPC request: the procedure's name, then its character parameters by name.</summary>
    class RpcReader
    {
        readonly byte[] message;
        int at;
        public readonly string Procedure;

        public RpcReader(byte[] message, int at)
        {
            this.message = message;
            this.at = at;
            int length = UInt16();
            if (length == 0xFFFF) throw new NotSupportedException("The SQL Server stand-in serves no procedure by number (" + UInt16() + ").");
            Procedure = Text(Encoding.Unicode, length * 2);
            this.at += 2; // option flags
        }

        public Dictionary<string, string> Parameters()
        {
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (at < message.Length)
            {
                string name = Text(Encoding.Unicode, message[at++] * 2);
                at++; // status flags
                byte type = message[at++];
                bool unicode = type == 0xE7 || type == 0xEF;
                if (!unicode && type != 0xA7 && type != 0xAF)
                    throw new NotSupportedException("The SQL Server stand-in reads no parameter of TDS type 0x" + type.ToString("X2") + " (" + name + ").");
                if (UInt16() == 0xFFFF) throw new NotSupportedException("The SQL Server stand-in reads no (max) parameter (" + name + ").");
                at += Collation.Length;
                int size = UInt16();
                parameters[name] = size == 0xFFFF ? null : Text(unicode ? Encoding.Unicode : Ansi, size);
            }
            return parameters;
        }

        int UInt16()
        {
            at += 2;
            return BitConverter.ToUInt16(message, at - 2);
        }

        string Text(Encoding encoding, int size)
        {
            at += size;
            return encoding.GetString(message, at - size, size);
        }
    }
}
