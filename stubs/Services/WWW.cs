// Stand-in for UnityEngine.WWW: a real HTTP GET through HttpClient, to be waited on in a
// coroutine.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // A handler reads HttpClient.DefaultProxy once, at its first request; this proxy asks it
        // again on every request, so a proxy set later still routes the shared client.
        private static readonly HttpClient client = new HttpClient(
            new HttpClientHandler { UseProxy = true, Proxy = new CurrentDefaultProxy() })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private volatile bool done;
        private volatile string body = string.Empty;

        /// <summary>
        /// Starts the request and returns at once.
        /// </summary>
        public WWW(string url)
        {
            Task.Run(() => Download(url));
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// The response body; empty while loading and after any failure.
        /// </summary>
        public string text
        {
            get { return body; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        private async Task Download(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                        body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                body = string.Empty;
            }
            done = true;
        }

        private class CurrentDefaultProxy : IWebProxy
        {
            public ICredentials Credentials
            {
                get { return HttpClient.DefaultProxy.Credentials; }
                set { HttpClient.DefaultProxy.Credentials = value; }
            }

            public Uri GetProxy(Uri destination)
            {
                return HttpClient.DefaultProxy.GetProxy(destination);
            }

            public bool IsBypassed(Uri host)
            {
                return HttpClient.DefaultProxy.IsBypassed(host);
            }
        }
    }
}
