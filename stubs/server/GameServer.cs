// Stand-in for the game's leaderboard server: HTTP on the address in GAME_SERVER (default
// http://127.0.0.1:5100), entries kept in memory. GET /id gives a new id (1, 2, ...); POST /player
// with {"id", "count"} keeps one entry per id, with the count last posted; GET /length gives the
// number of entries; GET /player?page=N gives page N (from 1) of ten entries, highest count first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    int lastId;

    public GameServer(string address)
    {
        listener.Prefixes.Add(address.TrimEnd('/') + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop() => listener.Close();

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }
            int status = 200;
            string body;
            lock (counts) body = Answer(context.Request, ref status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(HttpListenerRequest request, ref int status)
    {
        string route = request.HttpMethod + " " + request.Url.AbsolutePath;
        if (route == "GET /id") return (++lastId).ToString();
        if (route == "GET /length") return counts.Count.ToString();
        if (route == "GET /player" && int.TryParse(request.QueryString["page"], out int page) && page > 0)
        {
            var rows = counts.OrderByDescending(e => e.Value).Skip((page - 1) * 10).Take(10);
            return JsonSerializer.Serialize(rows.Select(e => new { id = e.Key, count = e.Value }));
        }
        if (route == "POST /player")
        {
            try
            {
                using (JsonDocument json = JsonDocument.Parse(request.InputStream))
                    counts[json.RootElement.GetProperty("id").GetInt32()] = json.RootElement.GetProperty("count").GetInt32();
                return "ok";
            }
            catch (Exception)
            {
                status = 400;
                return "expected {\"id\": int, \"count\": int}";
            }
        }
        status = 404;
        return "not found";
    }

    static void Main()
    {
        string address = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5100";
        new GameServer(address);
        Console.WriteLine("game server stand-in listening on " + address);
        Thread.Sleep(Timeout.Infinite);
    }
}
