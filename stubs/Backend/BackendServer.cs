// Stand-in for the game's web server (service/api.php and its admin/uploads/ folder): a small
// HttpListener on 127.0.0.1 that keeps users and reported actions in memory, answers WebManager's
// actions with the replies it reads, and serves blank placeholder PNG images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// The constructor asks the system for a free loopback port through a short-lived TcpListener,
/// listens there over HTTP and starts one background thread that answers requests one at a time.
/// Requests for a .png under the uploads path get a generated transparent 64×32 image, and api.php
/// requests become a field dictionary from the query string. Each such dictionary is appended to
/// Actions and turned by Answer into a JSON object with a numeric success code and any extra string
/// pairs, under the same lock that Received uses to filter Actions by action name. Dispose closes
/// the listener, which ends the serving loop.
/// </summary>
public sealed class BackendServer : IDisposable
{
    public class User { public string Name, Password, DeviceId; public Dictionary<string, string> Info = new Dictionary<string, string>(); }

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    public readonly int Port;
    public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
    public readonly List<Dictionary<string, string>> Actions = new List<Dictionary<string, string>>();

    public BackendServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public string ApiUrl { get { return "http://127.0.0.1:" + Port + "/service/api.php"; } }
    public string UploadsUrl { get { return "http://127.0.0.1:" + Port + "/admin/uploads/"; } }

    public Dictionary<string, string>[] Received(string action)
    {
        lock (gate) return Actions.Where(a => a.GetValueOrDefault("action") == action).ToArray();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            byte[] body;
            string path = context.Request.Url.AbsolutePath;
            if (path.StartsWith("/admin/uploads/") && path.EndsWith(".png"))
            {
                context.Response.ContentType = "image/png";
                body = BlankPng(64, 32);
            }
            else if (path == "/service/api.php")
            {
                var query = context.Request.QueryString;
                Dictionary<string, string> fields = query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query[k]);
                lock (gate) body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Answer(fields)));
                context.Response.ContentType = "application/json";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    Dictionary<string, object> Answer(Dictionary<string, string> f)
    {
        Actions.Add(f);
        string action = f.GetValueOrDefault("action");
        string name = f.GetValueOrDefault("username");
        switch (action)
        {
            case "register":
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(f.GetValueOrDefault("password"))) return Reply(4);
                if (Users.ContainsKey(name)) return Reply(3);
                Users[name] = new User { Name = name, Password = f["password"], DeviceId = f.GetValueOrDefault("deviceid") };
                return Reply(1);
            case "login":
                if (string.IsNullOrEmpty(name)) return Reply(4);
                if (!Users.TryGetValue(name, out User user)) return Reply(2);
                if (user.Password != f.GetValueOrDefault("password")) return Reply(0);
                return Reply(1, "username", user.Name);
            case "updateuserinfo":
                if (name == null || !Users.TryGetValue(name, out User known)) return Reply(4);
                foreach (var p in f) known.Info[p.Key] = p.Value;
                return Reply(1);
            case "updateslotaction":
            case "updatepurchaseaction":
            case "updaterewardaction":
            case "downloadgamedata":
                return Reply(1);
            case "forgot":
                return Reply(Users.Values.Any(u => u.DeviceId == f.GetValueOrDefault("email")) ? 1 : 2);
            case "getlobbydata":
                return Reply(1, "lklobbybg", "lobby_bg.png", "lkglowimg", "lobby_glow.png", "lkfallingimg", "lobby_falling.png");
            case "getpromodata":
                return Reply(1, "lkpromoimg", "promo.png");
            case "getslotdata":
                return Reply(1, "lkslotimg", "slot_reel.png");
            default:
                return Reply(4);
        }
    }

    static Dictionary<string, object> Reply(int success, params string[] pairs)
    {
        Dictionary<string, object> reply = new Dictionary<string, object> { { "success", success } };
        for (int i = 0; i + 1 < pairs.Length; i += 2) reply[pairs[i]] = pairs[i + 1];
        return reply;
    }

    /// <summary>A valid PNG of the given size, every pixel transparent.</summary>
    static byte[] BlankPng(int width, int height)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        byte[] header = new byte[13];
        BigEndian(header, 0, width);
        BigEndian(header, 4, height);
        header[8] = 8;   // bit depth
        header[9] = 6;   // RGBA
        Chunk(png, "IHDR", header);
        MemoryStream pixels = new MemoryStream();
        using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            z.Write(new byte[(width * 4 + 1) * height], 0, (width * 4 + 1) * height);
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void BigEndian(byte[] b, int at, int value)
    {
        b[at] = (byte)(value >> 24); b[at + 1] = (byte)(value >> 16); b[at + 2] = (byte)(value >> 8); b[at + 3] = (byte)value;
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] head = new byte[8];
        BigEndian(head, 0, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
        png.Write(head, 0, 8);
        png.Write(data, 0, data.Length);
        uint crc = 0xFFFFFFFF;
        foreach (byte x in head.Skip(4).Concat(data))
        {
            crc ^= x;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        byte[] tail = new byte[4];
        BigEndian(tail, 0, (int)~crc);
        png.Write(tail, 0, 4);
    }

    public void Dispose() { listener.Close(); }
}
