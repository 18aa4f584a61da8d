// Stand-in for the Unity engine's UnityWebRequest (the old Send/isError surface), doing real HTTP.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation { }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields_ = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields_.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequest : System.IDisposable
    {
        private static readonly HttpClient client_ = new HttpClient { Timeout = System.TimeSpan.FromSeconds(20) };
        // UNITY_NETWORK_SYNC=1 answers each request before the frame goes on, so a run with a fixed
        // random seed repeats exactly.
        private static readonly bool sync_ = System.Environment.GetEnvironmentVariable("UNITY_NETWORK_SYNC") == "1";
        private string url_;
        private WWWForm form_;
        private Task task_;

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url_ = uri, form_ = formData }; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url_ = uri }; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get { return task_ != null && task_.IsCompleted; } }
        public bool isError { get; private set; }
        public long responseCode { get; private set; }

        public AsyncOperation Send()
        {
            task_ = Task.Run(async () =>
            {
                try
                {
                    var res = form_ == null ? await client_.GetAsync(url_) : await client_.PostAsync(url_, new FormUrlEncodedContent(form_.fields_));
                    responseCode = (long)res.StatusCode;
                    downloadHandler.data = await res.Content.ReadAsByteArrayAsync();
                }
                catch (System.Exception) { isError = true; }
            });
            if (sync_) { task_.Wait(); }
            return new AsyncOperation();
        }

        /// <summary>The connection is the shared client's: there is nothing of the request's own to release.</summary>
        public void Dispose() { }
    }
}
