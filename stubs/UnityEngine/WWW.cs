// Stand-in for Unity's WWW: a real HTTP GET on a background task, to loopback only (Host.HostMap maps a host name there).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done, disposed;
        string body = "", err;

        public WWW(string url)
        {
            var u = new UriBuilder(url);
            if (Host.HostMap.TryGetValue(u.Host, out string to))
            {
                string[] p = to.Split(':');
                u.Host = p[0];
                if (p.Length > 1) u.Port = int.Parse(p[1]);
            }
            else if (u.Host != "127.0.0.1" && u.Host != "localhost")
            {
                // Never the internet: an unmapped host is unreachable, as when offline.
                err = "Cannot resolve destination host";
                done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await http.GetAsync(u.Uri, cancel.Token);
                    body = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; }
                done = true;
            });
        }

        // A disposed request counts as done, so a coroutine waiting on it resumes; reading it then throws.
        public bool isDone => done || disposed;
        public string text { get { Check(); return done ? body : ""; } }
        public string error { get { Check(); return done ? err : null; } }
        void Check() { if (disposed) throw new ObjectDisposedException("WWW"); }
        public void Dispose() { disposed = true; cancel.Cancel(); }
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
