// BlueIOT positioning (RTLS) server stand-in: replaces the BlueIOT "localsenseadmin" web server that
// AssetInspector.Logic.Integration.BlueIOTIntegration.UpdateTagName talks to (no such server can be had here).
// An HttpListener on 127.0.0.1 at a free port answers the two calls the code makes, both POST:
//   /localsenseadmin/login?username=..&password=..                      -> {"Success":true,"token":"..."}
//   /localsenseadmin/groupmanage/setguanlianinfo?tagid=..&groupid=..&typedingwei=..&manname=..  -> {"Success":true}
// Anything else gets 404. Every request is recorded (method, path, query, Cookie header) in Requests.
// Point the settings BlueIOTServerIP / BlueIOTConnectedPort at Host / Port.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace AssetInspector.Stubs.BlueIOT
{
    public sealed class BlueIOTServerStandIn : IDisposable
    {
        public sealed class Request
        {
            public string Method { get; set; }
            public string Path { get; set; }
            public NameValueCollection Query { get; set; }
            public string Cookie { get; set; }
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Request> requests = new List<Request>();

        public string Host => "127.0.0.1";
        public int Port { get; }

        public BlueIOTServerStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://" + Host + ":" + Port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>A copy of the requests received so far, in order.</summary>
        public List<Request> Requests { get { lock (requests) return new List<Request>(requests); } }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var path = context.Request.Url.AbsolutePath;
                lock (requests)
                    requests.Add(new Request { Method = context.Request.HttpMethod, Path = path, Query = context.Request.QueryString, Cookie = context.Request.Headers["Cookie"] });
                string body = null;
                if (path == "/localsenseadmin/login")
                    body = "{\"Success\":true,\"token\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                else if (path == "/localsenseadmin/groupmanage/setguanlianinfo")
                    body = "{\"Success\":true}";
                context.Response.StatusCode = body == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
