// Stand-in for the Unity engine's web request (UnityEngine.WWW): real HTTP GET/POST through HttpClient, only to
// this machine: every host under .example goes to StandInSettings.Host:HttpPort (the login server stand-in).
// The reply is delivered on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public int statusCode { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }

        internal WWW(string url, byte[] postData, Dictionary<string, string> headers, Action<WWW> onDone)
        {
            Uri target;
            string refusal = Resolve(url, out target);
            EngineHost.BeginPending();
            if (refusal != null)
            {
                EngineHost.EndPending(() => Finish(refusal, onDone));
                return;
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            foreach (var h in headers ?? new Dictionary<string, string>())
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            client.SendAsync(request).ContinueWith(t =>
            {
                string failure = null;
                if (t.IsFaulted || t.IsCanceled) failure = t.Exception?.GetBaseException().Message ?? "Request cancelled";
                else
                {
                    var response = t.Result;
                    statusCode = (int)response.StatusCode;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) failure = statusCode + " " + response.ReasonPhrase;
                }
                EngineHost.EndPending(() => Finish(failure, onDone));
            });
        }

        void Finish(string failure, Action<WWW> onDone)
        {
            error = failure;
            isDone = true;
            onDone?.Invoke(this);
        }

        // Returns null when the URL may be fetched (target set), else why not.
        static string Resolve(string url, out Uri target)
        {
            target = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return "Bad URL: " + url;
            if (uri.Host == StandInSettings.Host) { target = uri; return null; }
            if (!uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) return "Host not mapped to this machine: " + uri.Host;
            // A mapped host is also switched to plain http, so an https URL under .example is
            // fetched without TLS, where Unity would use TLS.
            target = new UriBuilder(uri) { Scheme = "http", Host = StandInSettings.Host, Port = StandInSettings.HttpPort }.Uri;
            return null;
        }
    }
}
