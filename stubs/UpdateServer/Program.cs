// Stand-in for the update server: serves the files of a folder on 127.0.0.1 at a port, 404 for anything else.
// Usage: UpdateServer.exe PORT FOLDER

using System;
using System.IO;
using System.Net;

static class Program
{
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args[1]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Serving " + folder + " at http://127.0.0.1:" + args[0] + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
            if (File.Exists(path))
            {
                byte[] content = File.ReadAllBytes(path);
                context.Response.OutputStream.Write(content, 0, content.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
