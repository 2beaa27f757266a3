// Stand-in for the forum's web service, which is not rebuilt: a small HTTP server on 127.0.0.1
// that keeps messages in memory. GET (any path or query) answers the messages as JSON; a form POST
// with "name" and "message" stores one. It answers requests sent to it as an HTTP proxy too, so
// the forum's own address can stay as written while http_proxy points here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class ForumServer : IDisposable
{
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly List<Dictionary<string, object>> _messages = new List<Dictionary<string, object>>();

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
    public string Address => $"http://127.0.0.1:{Port}/";

    public ForumServer()
    {
        _listener.Start();
        _ = Task.Run(Accept);
    }

    public void Add(string name, string message)
    {
        lock (_messages)
            _messages.Add(new Dictionary<string, object>
            {
                ["id"] = _messages.Count + 1,
                ["username"] = name,
                ["message"] = message,
                ["created_date_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
            });
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                var client = _listener.AcceptTcpClient();
                _ = Task.Run(() => Serve(client));
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            int length = 0;
            for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
            var body = new char[length];
            for (int read = 0; read < length;) read += reader.Read(body, read, length - read);

            int status = 200;
            string answer;
            if (requestLine[0] == "POST")
            {
                var form = new string(body).Split('&').Select(p => p.Split('=', 2))
                    .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
                if (form.TryGetValue("name", out var name) && form.TryGetValue("message", out var message)) Add(name, message);
                else status = 400;
                answer = "{}";
            }
            else
                lock (_messages) answer = JsonSerializer.Serialize(new { messages = _messages });

            var bytes = Encoding.UTF8.GetBytes(answer);
            var head = $"HTTP/1.1 {status} {(status == 200 ? "OK" : "Bad Request")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(bytes);
        }
    }

    public void Dispose() => _listener.Stop();
}
