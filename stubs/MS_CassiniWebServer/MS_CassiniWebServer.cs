/*
 * MS_CassiniWebServer: a stand-in for the development web server that the installer starts for the
 * Cassini server type. Usage: MS_CassiniWebServer.exe <folder> <port> /<vdir>
 * It serves <folder> at http://localhost:<port>/<vdir>/ with ASP.NET's own host (ApplicationHost,
 * HttpRuntime), so the site's web.config and handlers run, and listens on the loopback address only.
 * It runs until it is stopped.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

public class MS_CassiniWebServer : MarshalByRefObject
{
    public static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args[0]), vdir = args[2];
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + args[1] + vdir.TrimEnd('/') + "/");
        // It listens before ASP.NET starts, which takes seconds; requests made meanwhile wait.
        listener.Start();
        // ASP.NET creates the host in the site's own domain, which loads assemblies from its bin folder.
        string bin = Path.Combine(folder, "bin");
        Directory.CreateDirectory(bin);
        string location = typeof(MS_CassiniWebServer).Assembly.Location;
        File.Copy(location, Path.Combine(bin, Path.GetFileName(location)), true);
        var host = (MS_CassiniWebServer)ApplicationHost.CreateApplicationHost(typeof(MS_CassiniWebServer), vdir, folder);
        while (true)
            host.Process(new Connection(listener.GetContext()), vdir);
    }

    public void Process(Connection connection, string vdir)
    {
        HttpRuntime.ProcessRequest(new Request(connection, vdir));
    }

    public override object InitializeLifetimeService()
    {
        return null;
    }
}

// The listener's side of one request, called from the site's domain.
public class Connection : MarshalByRefObject
{
    readonly HttpListenerContext context;

    public Connection(HttpListenerContext context)
    {
        this.context = context;
    }

    public string Verb { get { return context.Request.HttpMethod; } }
    public string Path { get { return context.Request.Url.AbsolutePath; } }
    public string Query { get { return context.Request.Url.Query.TrimStart('?'); } }
    public string GetHeader(string name) { return context.Request.Headers[name]; }

    public byte[] Read(int size)
    {
        var buffer = new byte[size];
        Array.Resize(ref buffer, context.Request.InputStream.Read(buffer, 0, size));
        return buffer;
    }

    public void SetStatus(int statusCode) { context.Response.StatusCode = statusCode; }

    public void SetHeader(string name, string value)
    {
        if (name == "Content-Length")
            context.Response.ContentLength64 = long.Parse(value);
        else
            context.Response.AddHeader(name, value);
    }

    public void Write(byte[] data, int length) { context.Response.OutputStream.Write(data, 0, length); }
    public void Close() { context.Response.Close(); }
}

// One request handed to ASP.NET in the site's domain.
class Request : SimpleWorkerRequest
{
    readonly Connection connection;

    public Request(Connection connection, string vdir)
        : base(connection.Path.Substring(vdir.TrimEnd('/').Length).TrimStart('/'), connection.Query, TextWriter.Null)
    {
        this.connection = connection;
    }

    public override string GetHttpVerbName() { return connection.Verb; }
    public override string GetKnownRequestHeader(int index) { return connection.GetHeader(GetKnownRequestHeaderName(index)); }
    public override string GetUnknownRequestHeader(string name) { return connection.GetHeader(name); }

    public override int ReadEntityBody(byte[] buffer, int size)
    {
        byte[] data = connection.Read(size);
        data.CopyTo(buffer, 0);
        return data.Length;
    }

    public override void SendStatus(int statusCode, string statusDescription) { connection.SetStatus(statusCode); }
    public override void SendKnownResponseHeader(int index, string value) { connection.SetHeader(GetKnownResponseHeaderName(index), value); }
    public override void SendUnknownResponseHeader(string name, string value) { connection.SetHeader(name, value); }
    public override void SendResponseFromMemory(byte[] data, int length) { connection.Write(data, length); }

    public override void SendResponseFromFile(string filename, long offset, long length)
    {
        using (var file = File.OpenRead(filename))
        {
            file.Position = offset;
            var data = new byte[length < 0 ? file.Length - offset : length];
            SendResponseFromMemory(data, file.Read(data, 0, data.Length));
        }
    }

    public override void FlushResponse(bool finalFlush) { }
    public override void EndOfRequest() { connection.Close(); }
}
