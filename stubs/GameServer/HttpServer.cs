// Stand-in for the game's HTTP servers (Main API, Blaze API, bundle server; not rebuilt): serves files of the data folder's http/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
    public class HttpServer
    {
        public static Action<string> Log = Console.WriteLine;
        public List<(string Method, string Path, string Query, string Body)> Requests = new List<(string Method, string Path, string Query, string Body)>();

        readonly string folder;
        readonly HttpListener listener = new HttpListener();

        public HttpServer(string dataFolder, int port)
        {
            folder = dataFolder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            listener.Close();
        }

        async Task Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Serve(ctx);
            }
        }

        // /main/<p>, /blaze/<p>, /bundles/<p> → http/main/<p> ... ; the query is ignored; ".json" is added to a path without extension.
        void Serve(HttpListenerContext ctx)
        {
            HttpListenerRequest rq = ctx.Request;
            string body;
            using (StreamReader r = new StreamReader(rq.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string path = Regex.Replace(rq.Url.AbsolutePath, "/{2,}", "/");
            string query = rq.Url.Query.TrimStart('?');
            lock (Requests) Requests.Add((rq.HttpMethod, path, query, body));
            Log("HTTP> " + rq.HttpMethod + " " + path + (query.Length > 0 ? " ?" + query : "") + (body.Length > 0 ? " " + body : ""));

            string rel = Uri.UnescapeDataString(path).TrimStart('/');
            string file = null;
            if (rel.StartsWith("main/") || rel.StartsWith("blaze/") || rel.StartsWith("bundles/"))
            {
                if (Path.GetExtension(rel).Length == 0) rel += ".json";
                file = Path.Combine(folder, "http", rel);
            }
            HttpListenerResponse rs = ctx.Response;
            try
            {
                if (file == null || !File.Exists(file))
                {
                    rs.StatusCode = 404;
                    return;
                }
                byte[] bytes = File.ReadAllBytes(file);
                rs.ContentType = file.EndsWith(".json") ? "application/json; charset=utf-8" : "application/octet-stream";
                rs.ContentLength64 = bytes.Length;
                rs.OutputStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                rs.Close();
            }
        }
    }
}
