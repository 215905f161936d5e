// Stand-in for the Unity engine: WWW and WWWForm over real HTTP. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWWForm
    {
        internal MultipartFormDataContent content = new MultipartFormDataContent();
        /// <summary>
        /// Each read returns a new empty dictionary, unlike Unity, whose form headers carry the
        /// multipart Content-Type.
        /// </summary>
        public Dictionary<string, string> headers => new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => content.Add(new StringContent(value ?? ""), fieldName);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            var file = new ByteArrayContent(contents);
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            content.Add(file, fieldName, fileName);
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        float _progress;
        byte[] _bytes = new byte[0];
        string _error;

        public WWW(string url) : this(url, (WWWForm)null, new Dictionary<string, string>()) { }
        public WWW(string url, WWWForm form) : this(url, form, new Dictionary<string, string>()) { }
        /// <summary>
        /// The postData bytes are dropped and the request goes out as a GET, unlike Unity, which
        /// POSTs the given bytes.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, (WWWForm)null, headers) { }

        WWW(string url, WWWForm form, Dictionary<string, string> headers)
        {
            Host.requests++;
            Task.Run(async () =>
            {
                try
                {
                    var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form?.content };
                    foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                    long length = response.Content.Headers.ContentLength ?? 0;
                    using Stream stream = await response.Content.ReadAsStreamAsync();
                    var memory = new MemoryStream();
                    var buffer = new byte[16384];
                    for (int n; (n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0;)
                    {
                        memory.Write(buffer, 0, n);
                        if (length > 0) _progress = Math.Min(0.99f, (float)memory.Length / length);
                    }
                    _bytes = memory.ToArray();
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    _progress = 1;
                }
                // A request that never got an answer keeps the progress it had.
                catch (Exception e) { _error = e.Message; }
                done = true;
            });
        }

        public bool isDone => done;
        public float progress => _progress;
        public string error => done ? _error : null;
        public byte[] bytes => _bytes;
        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
        /// <summary>
        /// Does nothing in this stub, so the request keeps running, unlike Unity, where disposing
        /// aborts an unfinished request.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);
    }
}
