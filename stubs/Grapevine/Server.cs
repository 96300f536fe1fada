// Stand-in for the Grapevine REST library (not served by NuGet): a REST server on HttpListener that
// routes requests to the public [RestResource] classes' [RestRoute] methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Grapevine.Interfaces.Server;
using Grapevine.Server.Attributes;
using Grapevine.Shared;

namespace Grapevine.Interfaces.Server
{
    public interface IHttpContext
    {
        IHttpRequest Request { get; }
        IHttpResponse Response { get; }
    }

    public interface IHttpRequest
    {
        Uri Url { get; }
        string Payload { get; }
    }

    public interface IHttpResponse
    {
        ContentType ContentType { get; set; }
        bool ResponseSent { get; }
        void SendResponse(string response);
    }
}

namespace Grapevine.Server.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RestResource : Attribute
    {
    }

    /// <summary>
    /// PathInfo is a regular expression over the whole request path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RestRoute : Attribute
    {
        public HttpMethod HttpMethod { get; set; }
        public string PathInfo { get; set; }
    }
}

namespace Grapevine.Server
{
    public interface IServerSettings
    {
        string Host { get; set; }
        string Port { get; set; }
    }

    public class ServerSettings : IServerSettings
    {
        public string Host { get; set; } = "localhost";
        public string Port { get; set; } = "1234";
    }

    public class RestServer
    {
        private readonly IServerSettings settings;
        private HttpListener listener;
        private Thread worker;
        private List<Tuple<RestRoute, MethodInfo>> routes;

        public Action OnBeforeStart { get; set; }
        public Action OnAfterStart { get; set; }
        public Action OnBeforeStop { get; set; }
        public Action OnAfterStop { get; set; }

        public RestServer(IServerSettings settings)
        {
            this.settings = settings;
        }

        public string Host
        {
            get { return settings.Host; }
            set { settings.Host = value; }
        }

        public string Port
        {
            get { return settings.Port; }
            set { settings.Port = value; }
        }

        public bool IsListening
        {
            get { return listener != null && listener.IsListening; }
        }

        public void Start()
        {
            if (IsListening)
            {
                return;
            }
            OnBeforeStart?.Invoke();
            routes = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetExportedTypes(); } catch (Exception) { return new Type[0]; } })
                .Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttributes(typeof(RestResource), false).Length > 0)
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                .SelectMany(m => m.GetCustomAttributes(typeof(RestRoute), false).Cast<RestRoute>().Select(r => Tuple.Create(r, m)))
                .ToList();
            string host = (Host == "0.0.0.0" || Host == "+" || Host == "*") ? "*" : Host;
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + host + ":" + Port + "/");
            listener.Start();
            worker = new Thread(Listen) { IsBackground = true };
            worker.Start();
            OnAfterStart?.Invoke();
        }

        public void Stop()
        {
            if (!IsListening)
            {
                return;
            }
            OnBeforeStop?.Invoke();
            listener.Close();
            worker.Join(5000);
            OnAfterStop?.Invoke();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext raw;
                try
                {
                    raw = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Route(new HttpContext(raw));
            }
        }

        /// <summary>
        /// Tries the routes whose method and path match until one sends a response; 404 when none
        /// does, 500 when a route throws.
        /// </summary>
        private void Route(HttpContext context)
        {
            HttpListenerContext raw = context.Raw;
            try
            {
                foreach (var route in routes)
                {
                    // PathInfo is matched only as a regular expression here. Grapevine's own
                    // router also accepts [name] placeholders in PathInfo, which this stub does
                    // not turn into parameters.
                    if (route.Item1.HttpMethod.ToString() != raw.Request.HttpMethod.ToUpperInvariant()
                        || !Regex.IsMatch(raw.Request.Url.AbsolutePath, "^" + route.Item1.PathInfo + "$"))
                    {
                        continue;
                    }
                    route.Item2.Invoke(Activator.CreateInstance(route.Item2.DeclaringType), new object[] { context });
                    if (context.Response.ResponseSent)
                    {
                        return;
                    }
                }
                Send(raw, 404, "Not Found");
            }
            catch (Exception)
            {
                if (!context.Response.ResponseSent)
                {
                    Send(raw, 500, "Internal Server Error");
                }
            }
        }

        internal static void Send(HttpListenerContext raw, int status, string body)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                raw.Response.StatusCode = status;
                raw.Response.ContentLength64 = bytes.Length;
                raw.Response.OutputStream.Write(bytes, 0, bytes.Length);
                raw.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    internal class HttpContext : IHttpContext, IHttpRequest, IHttpResponse
    {
        internal readonly HttpListenerContext Raw;
        private string payload;

        internal HttpContext(HttpListenerContext raw)
        {
            Raw = raw;
        }

        public IHttpRequest Request { get { return this; } }
        public IHttpResponse Response { get { return this; } }
        public Uri Url { get { return Raw.Request.Url; } }

        public string Payload
        {
            get
            {
                if (payload == null)
                {
                    using (var reader = new StreamReader(Raw.Request.InputStream, Raw.Request.ContentEncoding ?? Encoding.UTF8))
                    {
                        payload = reader.ReadToEnd();
                    }
                }
                return payload;
            }
        }

        public ContentType ContentType { get; set; }
        public bool ResponseSent { get; private set; }

        public void SendResponse(string response)
        {
            Raw.Response.ContentType = ContentType.ToValue();
            RestServer.Send(Raw, 200, response);
            ResponseSent = true;
        }
    }
}
