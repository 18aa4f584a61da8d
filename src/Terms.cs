/// <summary>
/// The legal notices on the web server, shown in the web view until it is closed.
/// </summary>
public static class Terms
{
	public static bool Finish { get; private set; }

	public static void OpenTokusho()
	{
		Open("tokusho");
	}

	public static void OpenPayment()
	{
		Open("payment");
	}

	private static void Open(string page)
	{
		Finish = false;
		WebViewManager.Init();
		WebViewManager.OpenWebView(Garrimex.ServerUrl.WEB + page + "?lang=" + CommonData.Language);
		WebViewManager.SetRect(new UnityEngine.Vector2(0, 0), new UnityEngine.Vector2(Garrimex.Define.DISP_W, Garrimex.Define.DISP_H));
	}

	public static void Update()
	{
		if (WebViewManager.Url == null) { Finish = true; }
	}
}
