/// <summary>
/// The inquiry page on the web server, shown over the game.
/// </summary>
public class Inquiry
{
	public void OpenInquiryPage()
	{
		WebViewManager.Init();
		WebViewManager.OpenWebView(Garrimex.ServerUrl.WEB + "inquiry?user_id=" + Web.System.UserId + "&lang=" + CommonData.Language);
		WebViewManager.SetRect(new UnityEngine.Vector2(0, 0), new UnityEngine.Vector2(Garrimex.Define.DISP_W, Garrimex.Define.DISP_H));
	}
}
