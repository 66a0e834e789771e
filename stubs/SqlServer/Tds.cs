// Part of the SQL Server stand-in: TDS packets, the tokens that it answers with, and the RPC
// parameter values that it reads.
using System.Buffers.Binary;
using System.Globalization;
using System.Text;

namespace SqlServer;

public static class Tds
{
    public const byte SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12, Reply = 0x04;
    public const ushort DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3;
    public const int PacketSize = 4096;
    private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
    private static readonly DateTime Day0 = new DateTime(1900, 1, 1);

    // Reads one whole message (its packets up to end of message): its type and payload.
    public static (byte Type, byte[] Payload) ReadMessage(Stream stream)
    {
        var payload = new MemoryStream();
        byte type;
        byte status;
        var header = new byte[8];
        do
        {
            if (!ReadExactly(stream, header))
            {
                return (0, null);
            }
            type = header[0];
            status = header[1];
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            var body = new byte[length - 8];
            if (!ReadExactly(stream, body))
            {
                return (0, null);
            }
            payload.Write(body);
        } while ((status & 0x01) == 0);
        return (type, payload.ToArray());
    }

    private static bool ReadExactly(Stream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }

    public static void WriteMessage(Stream stream, byte[] payload)
    {
        byte packetId = 1;
        int offset = 0;
        do
        {
            int chunk = Math.Min(PacketSize - 8, payload.Length - offset);
            bool last = offset + chunk == payload.Length;
            var packet = new byte[chunk + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = packetId++;
            Array.Copy(payload, offset, packet, 8, chunk);
            stream.Write(packet);
            offset += chunk;
        } while (offset < payload.Length);
        stream.Flush();
    }

    public static byte[] PreLoginReply()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS (off).
        byte[] options = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF };
        byte[] data = { 15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 };
        return options.Concat(data).ToArray();
    }

    // The database that LOGIN7 asks for (empty when it names none).
    public static string LoginDatabase(byte[] login)
    {
        int offset = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(68));
        int chars = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(70));
        return Encoding.Unicode.GetString(login, offset, chars * 2);
    }

    public static void LoginAck(BinaryWriter w, string database)
    {
        EnvChange(w, 1, BVarChar(database), BVarChar("master"));
        EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        // The packet size is fixed at 4096 whatever LOGIN7 asks for, whereas SQL Server agrees to
        // the size the client requests.
        EnvChange(w, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));
        byte[] name = BVarChar("SQL Server stand-in");
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + name.Length + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        w.Write(name);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        Done(w, 0xFD, 0, 0, 0);
    }

    private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    private static byte[] BVarChar(string s)
    {
        return new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
    }

    // DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
    public static void Done(BinaryWriter w, byte token, ushort status, ushort command, long rows)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(rows);
    }

    public static void Error(BinaryWriter w, int number, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message);
        byte[] server = BVarChar("localhost");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
        w.Write(number);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write(server);
        w.Write((byte)0);
        w.Write(1);
    }

    // The TDS type that a column of this declared SQLite type is sent as.
    public enum Column { NVarChar, Int, Bit, DateTime, Decimal, Float }

    public static Column ColumnFor(string declaredType)
    {
        string t = (declaredType ?? "").ToLowerInvariant().Replace("[", "").Replace("]", "");
        if (t.Contains("int")) return Column.Int;
        if (t.StartsWith("bit")) return Column.Bit;
        if (t.StartsWith("date") || t.StartsWith("smalldatetime")) return Column.DateTime;
        if (t.StartsWith("decimal") || t.StartsWith("numeric") || t.Contains("money")) return Column.Decimal;
        if (t.StartsWith("float") || t.StartsWith("real")) return Column.Float;
        return Column.NVarChar;
    }

    public static void ColumnMetadata(BinaryWriter w, IList<(string Name, Column Type)> columns)
    {
        w.Write((byte)0x81);
        w.Write((ushort)columns.Count);
        foreach (var (name, type) in columns)
        {
            w.Write(0);
            // Every column is marked nullable, and every text column is declared as 8000 bytes,
            // whereas SQL Server sends each column's own nullability and length.
            w.Write((ushort)0x0001); // nullable
            switch (type)
            {
                case Column.Int: w.Write(new byte[] { 0x26, 4 }); break;
                case Column.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                case Column.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                // Every decimal, numeric or money column goes out as decimal(38,2), so values with
                // more places arrive rounded to hundredths, unlike SQL Server, which keeps the
                // column's own type, precision and scale.
                case Column.Decimal: w.Write(new byte[] { 0x6A, 17, 38, 2 }); break;
                case Column.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                default:
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                    break;
            }
            w.Write(BVarChar(name));
        }
    }

    public static void RowValue(BinaryWriter w, Column type, object value)
    {
        if (value is DBNull or null)
        {
            w.Write(type == Column.NVarChar ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 });
            return;
        }
        var culture = CultureInfo.InvariantCulture;
        switch (type)
        {
            case Column.Int:
                w.Write((byte)4);
                w.Write(Convert.ToInt32(value, culture));
                break;
            case Column.Bit:
                w.Write((byte)1);
                w.Write((byte)(Convert.ToString(value, culture) is "1" or "True" or "true" ? 1 : 0));
                break;
            case Column.DateTime:
                DateTime d = Convert.ToDateTime(value, culture);
                w.Write((byte)8);
                w.Write((d.Date - Day0).Days);
                w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            case Column.Decimal:
                // Scale 2: the value in hundredths, as sign and a 16-byte magnitude.
                decimal m = Math.Round(Convert.ToDecimal(value, culture) * 100m);
                w.Write((byte)17);
                w.Write((byte)(m < 0 ? 0 : 1));
                var bits = decimal.GetBits(Math.Abs(m));
                w.Write(bits[0]);
                w.Write(bits[1]);
                w.Write(bits[2]);
                w.Write(0);
                break;
            case Column.Float:
                w.Write((byte)8);
                w.Write(Convert.ToDouble(value, culture));
                break;
            default:
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, culture));
                w.Write((ushort)text.Length);
                w.Write(text);
                break;
        }
    }

    // One RPC parameter: its name and value, as a .NET value that SQLite can bind.
    public static (string Name, object Value) ReadParameter(BinaryReader r)
    {
        string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
        r.ReadByte(); // status flags
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: case 0x6F: // INTN DATETIMN
            {
                r.ReadByte();
                byte length = r.ReadByte();
                if (length == 0) return (name, DBNull.Value);
                byte[] v = r.ReadBytes(length);
                return (name, type == 0x6F
                    ? DateValue(Day0.AddDays(BitConverter.ToInt32(v)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3)))
                    : length switch { 1 => v[0], 2 => BitConverter.ToInt16(v), 4 => BitConverter.ToInt32(v), _ => (object)BitConverter.ToInt64(v) });
            }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
            {
                r.ReadByte();
                r.ReadByte();
                byte scale = r.ReadByte();
                byte length = r.ReadByte();
                if (length == 0) return (name, DBNull.Value);
                byte sign = r.ReadByte();
                byte[] m = r.ReadBytes(length - 1).Concat(new byte[16]).Take(12).ToArray();
                return (name, new decimal(BitConverter.ToInt32(m), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), sign == 0, scale));
            }
            case 0xE7: // NVARCHAR
            {
                r.ReadUInt16();
                r.ReadBytes(5);
                ushort length = r.ReadUInt16();
                return (name, length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(length)));
            }
            // Other parameter types, such as BIT, FLOAT or VARBINARY, throw here, whereas SQL
            // Server accepts them.
            default:
                throw new NotSupportedException($"parameter {name} of TDS type 0x{type:X2}");
        }
    }

    // Dates are kept as text that sorts and compares as the date does: 'yyyy-MM-dd', with the time
    // only when there is one.
    public static string DateValue(DateTime d)
    {
        // Fractions of a second are dropped, so two times that differ only in milliseconds are
        // stored and compared as equal, unlike SQL Server's datetime.
        return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
