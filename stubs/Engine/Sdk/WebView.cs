// Stand-in for the web-view plugin: it fetches the page from the (stand-in) web server and hands
// the page's answer to the caller in call_back_; nothing is shown. The host prints the open page
// and can close it.
using System.Net.Http;
using System.Threading.Tasks;

public static class WebViewManager
{
    private static readonly HttpClient client_ = new HttpClient();
    private static Task<string> task_;

    public static string call_back_;

    /// <summary>The page open now, or null.</summary>
    public static string Url { get; private set; }

    public static void Init()
    {
        call_back_ = null;
    }

    public static void OpenWebView(string url)
    {
        Url = url;
        call_back_ = null;
        task_ = client_.GetStringAsync(url);
        var done = task_.ContinueWith(t => { if (Url == url && t.Status == TaskStatus.RanToCompletion) { call_back_ = t.Result; } });
        if (System.Environment.GetEnvironmentVariable("UNITY_NETWORK_SYNC") == "1") { done.Wait(); }
    }

    public static void SetRect(UnityEngine.Vector2 pos, UnityEngine.Vector2 size) { }

    public static void CloseWebView()
    {
        Url = null;
        task_ = null;
    }
}
