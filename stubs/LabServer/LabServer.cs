// Stand-in for the lab platform's server (the three paths that CloudPlatform calls), listening on
// 127.0.0.1 only; users, records and steps are kept in memory. Start: dotnet run --project stubs/LabServer -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

public class LabServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, string> users = new Dictionary<string, string>();
    private readonly Dictionary<string, List<string>> records = new Dictionary<string, List<string>>();

    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 8888;
        Start(port);
        Console.WriteLine($"Lab server stand-in on http://127.0.0.1:{port}/lab-server/");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public static LabServer Start(int port)
    {
        var server = new LabServer();
        server.listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.listener.Start();
        server.listener.BeginGetContext(server.OnRequest, null);
        return server;
    }

    public void Stop() => listener.Close();

    private void OnRequest(IAsyncResult ar)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(ar);
            listener.BeginGetContext(OnRequest, null);
        }
        catch (Exception)
        {
            return;
        }
        string body;
        lock (records) body = Answer(context.Request);
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    private string Answer(HttpListenerRequest request)
    {
        var query = request.QueryString;
        switch (request.Url.AbsolutePath)
        {
            case "/lab-server/app/sys/login":
                var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                string userName = null, password = null;
                try
                {
                    var json = JsonDocument.Parse(text).RootElement;
                    userName = json.TryGetProperty("userName", out var u) ? u.GetString() : null;
                    password = json.TryGetProperty("password", out var p) ? p.GetString() : null;
                }
                catch (JsonException)
                {
                }
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                    return JsonSerializer.Serialize(new { code = 400, message = "userName and password are required" });
                if (!users.TryGetValue(userName, out var id)) users[userName] = id = (users.Count + 1).ToString();
                return JsonSerializer.Serialize(new { code = 200, message = "ok", result = new { userInfo = new { id } } });
            case "/lab-server/server/start.do":
                if (!users.ContainsValue(query["userAutoid"] ?? "")) return "error: unknown user " + query["userAutoid"];
                var recordId = (records.Count + 1).ToString();
                records[recordId] = new List<string>();
                return recordId;
            case "/lab-server/onlineexp/expStep.do":
                if (!records.TryGetValue(query["recordid"] ?? "", out var steps)) return "error: unknown record " + query["recordid"];
                steps.Add(query["stepnum"] + ":" + query["stepscore"] + ":" + query["stepdesc"]);
                return "steps: " + steps.Count + ", last " + steps[^1];
            default:
                return "error: no such path " + request.Url.AbsolutePath;
        }
    }
}
