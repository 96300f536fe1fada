// Stand-in for the Grapevine REST library (not served by NuGet): a REST client on HttpWebRequest.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Grapevine.Shared;

namespace Grapevine.Client
{
    public interface IRestRequest
    {
        string Resource { get; set; }
        HttpMethod HttpMethod { get; set; }
        string Payload { get; set; }
        ContentType ContentType { get; set; }
        NameValueCollection QueryString { get; }
        WebHeaderCollection Headers { get; }
    }

    public class RestRequest : IRestRequest
    {
        public string Resource { get; set; } = "";
        public HttpMethod HttpMethod { get; set; } = HttpMethod.GET;
        public string Payload { get; set; }
        public ContentType ContentType { get; set; }
        public NameValueCollection QueryString { get; } = new NameValueCollection();
        public WebHeaderCollection Headers { get; } = new WebHeaderCollection();
    }

    public interface IRestResponse
    {
        bool ReturnedError { get; }
        string Error { get; }
        string GetContent();
    }

    internal class RestResponse : IRestResponse
    {
        private readonly string content;

        internal RestResponse(HttpWebResponse response)
        {
            ReturnedError = (int)response.StatusCode >= 400;
            Error = ReturnedError ? (int)response.StatusCode + " " + response.StatusDescription : string.Empty;
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                content = reader.ReadToEnd();
            }
        }

        public bool ReturnedError { get; }
        public string Error { get; }

        public string GetContent()
        {
            return content;
        }
    }

    public class RestClient
    {
        public string Host { get; set; } = "localhost";
        public int Port { get; set; } = 80;
        public UriScheme Scheme { get; set; } = UriScheme.Http;

        /// <summary>
        /// An error status gives a response whose ReturnedError is true; a request that cannot be
        /// sent (no connection, unknown host) throws.
        /// </summary>
        public IRestResponse Execute(IRestRequest request)
        {
            string query = string.Join("&", request.QueryString.AllKeys
                .Select(k => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(request.QueryString[k])));
            var uri = new UriBuilder(Scheme.ToString().ToLowerInvariant(), Host, Port, "/" + request.Resource.TrimStart('/')) { Query = query }.Uri;

            var web = (HttpWebRequest)WebRequest.Create(uri);
            web.Method = request.HttpMethod.ToString();
            web.Headers.Add(request.Headers);
            web.ContentType = request.ContentType.ToValue();
            if (!string.IsNullOrEmpty(request.Payload))
            {
                byte[] body = Encoding.UTF8.GetBytes(request.Payload);
                using (Stream stream = web.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                using (var response = (HttpWebResponse)web.GetResponse())
                {
                    return new RestResponse(response);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)e.Response)
                {
                    return new RestResponse(response);
                }
            }
        }
    }
}
