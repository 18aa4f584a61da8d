/// <summary>
/// The hero page: the hero list and the summon list, with the sort window and a dismiss mode in
/// which a tapped hero is offered to be dismissed instead of shown.
/// </summary>
public class BravePage : BasePage
{
	public enum Type
	{
		LIST,
		SUMMON,
	}

	private readonly Garrimex.AePlayer menu_ae_;
	private ListTab list_;
	private SummonTab summon_;
	private Garrimex.AeLayer range_layer_;
	private bool tab_init_;
	private Popup.ListSortWindow sort_;

	public BravePage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.UNIT);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		menu_ae_ = Loader.AePlayer.Load(Id.Ae.LIST, atlas_, false);
		list_ = new ListTab(atlas_);
		summon_ = new SummonTab(atlas_);
		// The hero list is the first tab, set directly because neither tab is initialised yet.
		tab_ = list_;
	}

	public override void Init()
	{
		ChangeLanguage();
		menu_ae_.Loop = false;
		menu_ae_.Play();
	}

	public override void Start()
	{
		base.Start();
		StartTutorial(Popup.TutorialWindow.Type.HERO);
	}

	public override void Destroy()
	{
		list_.Destroy();
		summon_.Destroy();
		menu_ae_.Delete();
		base.Destroy();
	}

	public override void ChangeLanguage()
	{
		menu_ae_[3].String = OriginSysText.GetData("MENU_HERO").Text;
		menu_ae_[6].String = OriginSysText.GetData("OG_HERO_JOB").Text;
		menu_ae_[15].String = OriginSysText.GetData("INGAME_SORT").Text;
		menu_ae_[13].String = OriginSysText.GetData("DIALOG_HERO_RETURN").Text;
	}

	protected override void SetSwipeRect()
	{
		range_layer_ = ae_bg_[3];
		SetSwipeLayer(range_layer_);
	}

	protected override void Update()
	{
		// The tabs are initialised on the first update. UpdateAll has already called SetSwipeRect
		// by then, so range_layer_ is set.
		if (!tab_init_)
		{
			list_.Init(range_layer_);
			summon_.Init(range_layer_);
			tab_init_ = true;
		}
		// While the sort window is open, the page does nothing else. On the frame the window
		// reports Done, it is dropped and the page updates in that same frame.
		if (sort_ != null)
		{
			if (!sort_.Done) { return; }
			sort_ = null;
		}
		base.Update();
		// While OutGame.PauseTab is set, the tab still updates, but the menu takes no taps and its
		// dismiss label is not refreshed.
		if (OutGame.PauseTab) { return; }
		// Only one tap is acted on per frame, in this order. The sort window and dismiss mode work
		// only on the hero list.
		if (menu_ae_[1].Tap) { ChangeTabCursor(Type.LIST); }
		else if (menu_ae_[4].Tap) { ChangeTabCursor(Type.SUMMON); }
		else if (menu_ae_[14].Tap && tab_ == list_) { sort_ = new Popup.ListSortWindow(Popup.ListSortWindow.ListType.HERO); }
		else if (menu_ae_[12].Tap && tab_ == list_) { list_.Dismiss = !list_.Dismiss; }
		// Layer 11 shows the dismiss label only while dismiss mode is on.
		menu_ae_[11].String = list_.Dismiss ? OriginSysText.GetData("DIALOG_HERO_RETURN").Text : string.Empty;
	}

	protected override void Disp()
	{
		base.Disp();
		// The menu is drawn on the main layer over the tab, and then the back layer is set again,
		// as DispAll left it.
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		menu_ae_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
	}

	public void ChangeTabCursor(Type type)
	{
		BaseTab tab = type == Type.SUMMON ? (BaseTab)summon_ : list_;
		// ChangeTab runs only on a real switch, so tapping the current tab does not end and
		// restart it. The cursors are set either way.
		if (tab_ != tab) { ChangeTab(tab); }
		menu_ae_[2].Visible = type == Type.LIST;
		menu_ae_[5].Visible = type == Type.SUMMON;
	}
}
