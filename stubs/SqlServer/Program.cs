// Stand-in for SQL Server, which these machines lack: a small TDS 7.4 server on 127.0.0.1 that
// answers PRELOGIN (no encryption), LOGIN7 (SQL or Windows sign-in, taken as given), SQL batches
// and sp_executesql RPCs, and hands each statement to SQLite, one database file per database in
// the data folder; BEGIN, COMMIT and ROLLBACK TRANSACTION (with SET XACT_ABORT) keep one SQLite
// transaction. Usage: SqlServer DATAFOLDER [PORT]
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace SqlServer;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataFolder = Path.GetFullPath(args[0]);
        int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
        Directory.CreateDirectory(dataFolder);
        SQLitePCL.Batteries.Init();
        using (var master = new SqliteConnection(Session.ConnectionString(dataFolder, "master")))
        {
            master.Open();
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, data in {dataFolder}");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => new Session(client, dataFolder).Run());
        }
    }
}
