/*
 * Gives the server tests a free loopback port, a one-shot HTTP call that returns the reply parsed
 * as a JSON object, and a listener that records the path and query of each request and answers
 * 403. The listener runs on a background thread until it is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PriteTec.Tests.Server
{
    /// <summary>
    /// Plain HTTP calls for the tests, and a listener that refuses every request and records it.
    /// </summary>
    public static class TestHttp
    {
        public static int FreePort()
        {
            // Binding port 0 lets the system choose; the port is released before return, so the
            // caller binds it afterwards.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public static JObject Call(string method, string url, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // A body is written only when not null, so an empty string still sends an empty
            // request stream.
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            // GetResponse throws WebException on an error status, and a reply that is not a JSON
            // object fails in JObject.Parse.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        public static HttpListener Refusing(int port, List<string> requests)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            // Background, so it never keeps the process alive; closing the listener makes
            // GetContext throw, which ends the loop through the catch.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        lock (requests)
                        {
                            requests.Add(context.Request.Url.PathAndQuery);
                        }
                        context.Response.StatusCode = 403;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
