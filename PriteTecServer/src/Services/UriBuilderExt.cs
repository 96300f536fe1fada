/*
 * Builds a URI with URL-encoded query parameters. Values collect in the collection returned by
 * HttpUtility.ParseQueryString, whose ToString emits them as key=value pairs joined by ampersands.
 * GpLicenseProxyService uses it to add the mode parameter.
 */
using System;
using System.Collections.Specialized;
using System.Web; //Add Reference System.Web

namespace PriteTec.Server.Services
{
    public class UriBuilderExt
    {
        private NameValueCollection collection;
        private UriBuilder builder;

        public UriBuilderExt(string uri)
        {
            builder = new UriBuilder(uri);
            collection = HttpUtility.ParseQueryString(string.Empty);
        }

        public void AddParameter(string key, string value)
        {
            collection.Add(key, value);
        }

        public Uri Uri
        {
            get
            {
                // Replaces any query already in the base URI; a single AddParameter("mode",
                // "renew") yields ?mode=renew.
                builder.Query = collection.ToString();
                return builder.Uri;
            }
        }

    }
}
