// Stand-in for the game's timestamp server: on loopback, GET .../1/timestamp answers {"errors":[],"timestamp":<unix seconds>}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class TimestampServer
{
    TcpListener listener;

    public int Start()
    {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _ = Accept();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public void Stop() { listener?.Stop(); }

    async Task Accept()
    {
        try { while (true) _ = Serve(await listener.AcceptTcpClientAsync()); }
        catch (Exception) { }
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream s = client.GetStream();
            var reader = new StreamReader(s);
            string[] line = ((await reader.ReadLineAsync()) ?? "").Split(' ');
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            bool ok = line.Length > 1 && line[0] == "GET" && line[1].Split('?')[0].EndsWith("/1/timestamp");
            string body = ok ? "{\"errors\":[],\"timestamp\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}" : "";
            string head = (ok ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: "
                + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n";
            await s.WriteAsync(Encoding.UTF8.GetBytes(head + body));
        }
    }
}
