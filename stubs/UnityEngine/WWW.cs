// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request (GET, or POST of the form's fields) through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IBlockingWait
    {
        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly Task _request;
        private byte[] _bytes = Array.Empty<byte>();
        private string _error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            _request = Fetch(url, form);
        }

        // Frames take no real time headless, so a frame that asks waits for the reply: the answer is the same on every run.
        public bool isDone { get { _request.Wait(TimeSpan.FromSeconds(10)); return _request.IsCompleted; } }

        /// <summary>The reply body; empty until the request is done.</summary>
        public byte[] bytes { get { return isDone ? _bytes : Array.Empty<byte>(); } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>Null on success; the failure (no connection, or the HTTP status) otherwise.</summary>
        public string error { get { return isDone ? _error : null; } }

        void IBlockingWait.Block() { _request.Wait(); }

        private async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage res = form == null
                    ? await _client.GetAsync(url).ConfigureAwait(false)
                    : await _client.PostAsync(url, new FormUrlEncodedContent(form._fields)).ConfigureAwait(false);
                using (res)
                {
                    _bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!res.IsSuccessStatusCode)
                        _error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
