// Stands in for the app's content server (SystemConfig's VRServer/API/V1 URLs) and for the PC assist
// program (discovery on 127.0.0.1:8808/multicast/ and the PC's own catalogue on a second port).
// Loopback only; data from data/catalog.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace MediaServer
{
    public class Server : IDisposable
    {
        // a white 1x1 PNG: every picture URL gets it
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        readonly List<HttpListener> listeners = new List<HttpListener>();
        Catalog main, assist;
        string hostname;
        int assistPort;
        volatile bool assistOnline = true;

        public string ContentUrl { get; private set; }
        public bool AssistOnline { get { return assistOnline; } set { assistOnline = value; } }

        public static Server Start(int contentPort = 0, int assistDiscoveryPort = 8808)
        {
            JsonNode data;
            using (Stream s = typeof(Server).Assembly.GetManifestResourceStream("catalog.json"))
                data = JsonNode.Parse(s);
            Server server = new Server();
            server.main = new Catalog(data["main"].AsObject());
            server.assist = new Catalog(data["assist"].AsObject());
            server.hostname = (string)data["hostname"];
            server.ContentUrl = "http://127.0.0.1:" + server.Listen(contentPort, server.Content) + "/";
            server.assistPort = server.Listen(0, server.Assist);
            try
            {
                server.Listen(assistDiscoveryPort, server.Discovery);
            }
            catch (Exception e)
            {
                Console.WriteLine("assist discovery: cannot bind 127.0.0.1:" + assistDiscoveryPort + " (" + e.Message + "), going on without it");
            }
            return server;
        }

        int Listen(int port, Action<HttpListenerContext> handle)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listeners.Add(listener);
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    try { handle(ctx); }
                    catch (Exception e) { Reply(ctx, 500, "{\"rc\":9,\"msg\":\"" + e.GetType().Name + "\"}", ""); }
                }
            });
            t.IsBackground = true;
            t.Start();
            return port;
        }

        void Content(HttpListenerContext ctx)
        {
            Serve(ctx, main, ContentUrl, false);
        }

        void Assist(HttpListenerContext ctx)
        {
            if (!assistOnline)
                Reply(ctx, 503, "{\"rc\":1,\"msg\":\"offline\"}", "");
            else
                Serve(ctx, assist, "", true);
        }

        void Discovery(HttpListenerContext ctx)
        {
            if (ctx.Request.Url.AbsolutePath != "/multicast/")
            {
                Reply(ctx, 404, "{\"rc\":1}", "");
                return;
            }
            JsonArray servers = new JsonArray();
            if (assistOnline)
                servers.Add(new JsonObject { ["ip"] = "127.0.0.1", ["port"] = assistPort, ["hostname"] = hostname });
            // rc 1 with the servers found, none when the PC is away
            Reply(ctx, 200, Catalog.Text(new JsonObject { ["rc"] = 1, ["server"] = servers }), "");
        }

        // catalogue answers; "{host}" in them becomes the base URL ("" for the assist: relative URLs)
        static void Serve(HttpListenerContext ctx, Catalog catalog, string host, bool categoriesOnly)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path.StartsWith("/pic/"))
            {
                ctx.Response.ContentType = "image/png";
                ctx.Response.ContentLength64 = Png.Length;
                ctx.Response.OutputStream.Write(Png, 0, Png.Length);
                ctx.Response.Close();
                return;
            }
            var query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            if (ctx.Request.HasEntityBody)
            {
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    query.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
            }
            const string api = "/VRServer/API/V1/";
            string name = path.StartsWith(api) ? path.Substring(api.Length) : "";
            if (categoriesOnly && name != "Category" && name != "CategoryItem")
                name = "";
            JsonNode answer = catalog.Answer(name, query);
            if (answer == null)
                Reply(ctx, 404, "{\"rc\":1,\"msg\":\"not found\"}", host);
            else
                Reply(ctx, 200, Catalog.Text(answer), host);
        }

        static void Reply(HttpListenerContext ctx, int status, string json, string host)
        {
            byte[] body = Encoding.UTF8.GetBytes(json.Replace("{host}", host));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            foreach (HttpListener l in listeners)
                l.Close();
            listeners.Clear();
        }

        // dotnet run --project stubs/MediaServer -- [--port N]: serves until stdin ends or Ctrl+C
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            int port = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 0;
            using (Server server = Start(port))
            {
                Console.WriteLine("content " + server.ContentUrl);
                Console.WriteLine("assist http://127.0.0.1:" + server.assistPort + "/");
                ManualResetEvent done = new ManualResetEvent(false);
                Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
                Thread stdin = new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); });
                stdin.IsBackground = true;
                stdin.Start();
                done.WaitOne();
            }
        }
    }
}
