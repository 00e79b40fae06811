// Stand-in for the outside hosts that Lib calls by name, answering on 127.0.0.1 (the test command points
// the names at it): HTTP on port 80 for miredex.example/Vt.txt (where the central database is, from the
// setting NETSTUB_VT, 'catalog&datasource&user&password'), icanhazip.com (the caller's address) and
// www.microsoft.com, each reply with a Date header; and the daytime protocol on port 13 (time.nist.gov),
// in NIST's form, from this machine's clock.
using System.Net;
using System.Net.Sockets;
using System.Text;

string vt = Environment.GetEnvironmentVariable("NETSTUB_VT") ?? "merkez&127.0.0.1,1433&sa&Sifre123";

var http = new TcpListener(IPAddress.Loopback, 80);
var daytime = new TcpListener(IPAddress.Loopback, 13);
http.Start();
daytime.Start();
Console.WriteLine("Outside hosts stand-in on 127.0.0.1:80 and 127.0.0.1:13");

new Thread(() =>
{
    while (true)
    {
        using var c = daytime.AcceptTcpClient();
        var now = DateTime.UtcNow;
        int mjd = (now.Date - new DateTime(1858, 11, 17)).Days;
        c.GetStream().Write(Encoding.ASCII.GetBytes($"\n{mjd} {now:yy-MM-dd HH:mm:ss} 00 0 0   0.0 UTC(NIST) * \n"));
    }
}) { IsBackground = true }.Start();

while (true)
{
    var c = http.AcceptTcpClient();
    new Thread(() => Serve(c)) { IsBackground = true }.Start();
}

void Serve(TcpClient c)
{
    using (c)
    {
        try
        {
            var reader = new StreamReader(c.GetStream(), Encoding.ASCII);
            string request = reader.ReadLine() ?? "", host = "";
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line[5..].Trim().Split(':')[0].ToLowerInvariant();
            string path = request.Split(' ').ElementAtOrDefault(1) ?? "/";
            string status = "200 OK", body;
            if (host == "icanhazip.com") body = ((IPEndPoint)c.Client.RemoteEndPoint).Address + "\n";
            else if (host == "miredex.example" && path == "/Vt.txt") body = vt;
            else if (host == "www.microsoft.com") body = "<html><body>www.microsoft.com stand-in</body></html>";
            else { status = "404 Not Found"; body = "not found"; }
            byte[] data = Encoding.UTF8.GetBytes(body);
            string head = $"HTTP/1.1 {status}\r\nDate: {DateTime.UtcNow:r}\r\nContent-Type: text/plain\r\nContent-Length: {data.Length}\r\nConnection: close\r\n\r\n";
            c.GetStream().Write(Encoding.ASCII.GetBytes(head));
            c.GetStream().Write(data);
        }
        catch (IOException) { }
    }
}
