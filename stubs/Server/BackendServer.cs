// Small working replacement of the app's backend server (project records and archives, FAQ and mail JSON,
// screenshot upload). Not the real server's code: it serves the files of one folder and stores what is posted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class BackendServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    public string Url { get; }

    public BackendServer(string folder)
    {
        this.folder = Path.GetFullPath(folder);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception) { context.Response.StatusCode = 500; }
            context.Response.Close();
        }
    }

    void Answer(HttpListenerContext context)
    {
        if (context.Request.HttpMethod == "POST")
        {
            using var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            Store(body.ToArray(), context.Request.ContentType);
            return;
        }
        string path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
        if (!path.StartsWith(folder, StringComparison.Ordinal) || !File.Exists(path))
        {
            context.Response.StatusCode = 404;
            return;
        }
        byte[] bytes = File.ReadAllBytes(path);
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    // A multipart form: each field goes to uploads/<name>.txt, each file to uploads/<file name>.
    void Store(byte[] body, string contentType)
    {
        string uploads = Directory.CreateDirectory(Path.Combine(folder, "uploads")).FullName;
        string boundary = "--" + contentType.Split("boundary=")[1].Trim('"');
        foreach (byte[] part in Split(body, Encoding.ASCII.GetBytes(boundary)))
        {
            int end = IndexOf(part, Encoding.ASCII.GetBytes("\r\n\r\n"), 0);
            if (end < 0) continue;
            string head = Encoding.UTF8.GetString(part, 0, end);
            byte[] data = part.Skip(end + 4).Take(part.Length - end - 6).ToArray();
            string name = Value(head, "filename") ?? Value(head, "name") + ".txt";
            File.WriteAllBytes(Path.Combine(uploads, Path.GetFileName(name)), data);
        }
    }

    static string Value(string head, string key)
    {
        string marker = "; " + key + "=";
        int i = head.IndexOf(marker, StringComparison.Ordinal);
        if (i < 0) return null;
        string rest = head.Substring(i + marker.Length);
        return rest.StartsWith("\"") ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.Split(';', '\r')[0];
    }

    static IEnumerable<byte[]> Split(byte[] body, byte[] boundary)
    {
        int start = IndexOf(body, boundary, 0);
        while (start >= 0)
        {
            start += boundary.Length + 2;
            int next = IndexOf(body, boundary, start);
            if (next < 0) yield break;
            yield return body.Skip(start).Take(next - start).ToArray();
            start = next;
        }
    }

    static int IndexOf(byte[] data, byte[] pattern, int from)
    {
        for (int i = from; i <= data.Length - pattern.Length; i++)
        {
            int j = 0;
            while (j < pattern.Length && data[i + j] == pattern[j]) j++;
            if (j == pattern.Length) return i;
        }
        return -1;
    }

    public void Dispose() => listener.Close();
}
