/// <summary>
/// The quest page. Its menu's first button returns the party to the first floor for the return
/// bonus, once the player says yes in Return1FWindow.
/// </summary>
public class QuestPage : BasePage
{
	private readonly Garrimex.AePlayer menu_ae_;
	private Popup.Return1FWindow return_;

	public QuestPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.QUEST);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		menu_ae_ = Loader.AePlayer.Load(Id.Ae.LIST, atlas_, false);
	}

	public override void Init()
	{
		ChangeLanguage();
		foreach (int button in new[] { 4, 10, 12, 14 }) { menu_ae_[button].Visible = false; }
		menu_ae_.Loop = false;
		menu_ae_.Play();
	}

	public override void Destroy()
	{
		menu_ae_.Delete();
		base.Destroy();
	}

	public override void ChangeLanguage()
	{
		menu_ae_[3].String = OriginSysText.GetData("MENU_1F_RETURN").Text;
	}

	protected override void Update()
	{
		base.Update();
		if (return_ != null)
		{
			if (!return_.Done) { return; }
			if (return_.Result) { InGame.Return1F(); }
			return_ = null;
			OutGame.Command = false;
			return;
		}
		if (!OutGame.PauseTab && menu_ae_[1].Tap)
		{
			return_ = new Popup.Return1FWindow();
			OutGame.Command = true;
		}
	}

	protected override void Disp()
	{
		base.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		menu_ae_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
	}
}
