/// <summary>
/// The mail page.
/// </summary>
public class MailPage : BasePage
{
	public MailPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.MAIL);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
	}
}
