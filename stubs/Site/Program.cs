/*
 * Stand-in for the marketplace, a server that cannot be had here: an HttpListener that answers the
 * plug-in's search and seller calls from a data file of listings and sellers. Start: Site <data
 * file> <prefix>.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Site;

public static class SiteServer
{
    public static void Main(string[] args)
    {
        Start(args[0], args[1]);
        Console.WriteLine("Serving " + args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string dataFile, string prefix)
    {
        var data = JObject.Parse(File.ReadAllText(dataFile));
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(data, context);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    private static void Answer(JObject data, HttpListenerContext context)
    {
        var request = context.Request;
        var path = request.Url.AbsolutePath;
        JToken body = null;
        if (path == "/api/search")
        {
            var keyword = request.QueryString["q"] ?? "";
            var category = request.QueryString["category"] ?? "";
            int.TryParse(request.QueryString["page"], out var page);
            body = new JArray(data["listings"]
                .Where(l => ((string)l["title"]).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(l => category == "" || (string)l["category"] == category)
                .Skip((page - 1) * 2).Take(2));
        }
        else if (path.StartsWith("/api/users/"))
        {
            body = data["sellers"].FirstOrDefault(s => (string)s["id"] == path.Substring("/api/users/".Length));
        }
        var bytes = Encoding.UTF8.GetBytes(new JObject { ["data"] = body }.ToString());
        context.Response.StatusCode = body == null ? 404 : 200;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
