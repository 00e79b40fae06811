// Stand-in for Microsoft SQL Server, which can't be had here: a TDS server on 127.0.0.1 that keeps each
// database in one SQLite file and runs this project's T-SQL, translated for SQLite (Engine.cs).
// Settings (environment): SQLSTUB_PORT (1433), SQLSTUB_DATA (folder of the databases, ./data),
// SQLSTUB_USER (sa) and SQLSTUB_PASSWORD (Sifre123), the one login it accepts.
// Arguments: --load DB SCRIPT, any number of times: creates DB and runs SCRIPT in it (batches split at GO
// lines, as sqlcmd does) when DB does not exist yet.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Config
{
    public static int Port = int.Parse(Environment.GetEnvironmentVariable("SQLSTUB_PORT") ?? "1433");
    public static string Folder = Path.GetFullPath(Environment.GetEnvironmentVariable("SQLSTUB_DATA") ?? "data");
    public static string User = Environment.GetEnvironmentVariable("SQLSTUB_USER") ?? "sa";
    public static string Password = Environment.GetEnvironmentVariable("SQLSTUB_PASSWORD") ?? "Sifre123";
}

static class Program
{
    static int Main(string[] args)
    {
        Directory.CreateDirectory(Config.Folder);
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != "--load" || i + 2 >= args.Length) continue;
            string db = args[i + 1], script = args[i + 2];
            i += 2;
            if (Engine.DatabaseFile(db) != null) continue;
            using var eng = new Engine("master");
            try
            {
                eng.CreateDatabase(db);
                eng.Use(db);
                foreach (var batch in Engine.SplitGo(File.ReadAllText(script)))
                    eng.ExecuteBatch(batch, Engine.NewVars(), new List<Outcome>());
                Console.WriteLine($"loaded {script} into {db}");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"loading {script} into {db}: {e.Message}");
                File.Delete(Path.Combine(Config.Folder, db + ".db"));
                return 1;
            }
        }

        var listener = new TcpListener(IPAddress.Loopback, Config.Port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{Config.Port}, databases in {Config.Folder}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }
}
