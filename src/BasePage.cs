/// <summary>
/// A page of the footer: its background, the tab shown in it, and its tutorial. FooterMenu updates
/// and draws the page it shows through UpdateAll and DispAll.
/// </summary>
public abstract class BasePage
{
	protected Garrimex.Atlas atlas_;
	protected Garrimex.AePlayer ae_bg_;
	protected BaseTab tab_;
	protected Popup.TutorialWindow tutorial_;

	private bool swipe_set_;

	/// <summary>The layer the page's list scrolls in.</summary>
	protected Garrimex.AeLayer SwipeLayer { get; private set; }

	public virtual void Init()
	{
	}

	public virtual void Destroy()
	{
		tab_ = null;
		if (ae_bg_ != null) { ae_bg_.Delete(); ae_bg_ = null; }
		if (atlas_ != null) { atlas_.Delete(); atlas_ = null; }
	}

	public virtual void Start()
	{
		if (tab_ != null) { tab_.Start(); }
	}

	public virtual void End()
	{
		if (tab_ != null) { tab_.End(); }
	}

	public virtual void ChangeLanguage()
	{
	}

	protected virtual void SetSwipeRect()
	{
	}

	protected virtual void Update()
	{
		if (tab_ != null) { tab_.Update(); }
	}

	protected virtual void Disp()
	{
		if (tab_ != null) { tab_.Disp(); }
	}

	/// <summary>The old tab ends and the new one starts, once it has been initialised.</summary>
	protected void ChangeTab(BaseTab tab)
	{
		if (tab_ != null && tab_.Initialised) { tab_.End(); }
		tab_ = tab;
		if (tab_ != null && tab_.Initialised) { tab_.Start(); }
	}

	/// <summary>The page's tutorial, until it has been seen once.</summary>
	protected void StartTutorial(Popup.TutorialWindow.Type type)
	{
		if (tutorial_ == null && UnityEngine.PlayerPrefs.GetInt(SaveData.TUTORIAL + type.ToString()) == 0) { tutorial_ = new Popup.TutorialWindow(type); }
	}

	protected void SetSwipeLayer(Garrimex.AeLayer layer)
	{
		SwipeLayer = layer;
	}

	/// <summary>The first update places the page's scroll range.</summary>
	public void UpdateAll()
	{
		if (!swipe_set_)
		{
			SetSwipeRect();
			swipe_set_ = true;
		}
		Update();
	}

	/// <summary>The background on the back layer, then the page.</summary>
	public void DispAll()
	{
		Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
		if (ae_bg_ != null) { ae_bg_.Disp(); }
		Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
	}
}
