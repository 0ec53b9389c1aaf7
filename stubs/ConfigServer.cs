// Stand-in for the game's remote config server: serves stubs/config/ over HTTP on 127.0.0.1, on a
// free port. "{server}" in a JSON file becomes this server's address.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class ConfigServer
{
    static string address;

    /// <summary>Starts the server once; returns its address, ending in "/".</summary>
    public static string Start()
    {
        if (address != null) return address;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(async () =>
        {
            while (true) Serve(await listener.GetContextAsync());
        });
        return address;
    }

    static void Serve(HttpListenerContext context)
    {
        var file = Path.Combine(AppContext.BaseDirectory, "config", Path.GetFileName(context.Request.Url.AbsolutePath));
        if (!File.Exists(file))
        {
            context.Response.StatusCode = 404;
            context.Response.Close();
            return;
        }
        var body = file.EndsWith(".json")
            ? Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{server}", address))
            : File.ReadAllBytes(file);
        context.Response.Close(body, false);
    }
}
