/// <summary>
/// The quest page.
/// </summary>
public class QuestPage : BasePage
{
	public QuestPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.QUEST);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
	}
}
