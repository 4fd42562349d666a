// Stand-in for the download server www.downloads.example, which can't be reached from here.
// It serves the files of one folder over HTTP: a request for .../download/NAME answers the
// folder's file NAME, also in proxy form (GET http://www.downloads.example/download/NAME),
// so the program reaches it through the standard proxy setting.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace DownloadServer
{
    public static class Server
    {
        public static HttpListener Start(string folder, int port)
        {
            var listener = new HttpListener();
            // Under Mono a prefix with a fixed host answers requests in proxy form with 400
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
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
                    Answer(context, folder);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string folder)
        {
            string path = context.Request.Url.AbsolutePath;
            string file = Path.Combine(folder, Path.GetFileName(path));
            using (var response = context.Response)
            {
                if (!path.StartsWith("/download/") || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] content = File.ReadAllBytes(file);
                response.ContentLength64 = content.Length;
                response.OutputStream.Write(content, 0, content.Length);
            }
        }

        static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]));
            Console.WriteLine("Serving {0} on port {1}", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
