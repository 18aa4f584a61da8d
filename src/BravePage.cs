/// <summary>
/// The hero page: the hero list.
/// </summary>
public class BravePage : BasePage
{
	public enum Type
	{
		LIST,
	}

	private ListTab list_;
	private Garrimex.AeLayer range_layer_;
	private bool tab_init_;

	public BravePage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.UNIT);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		list_ = new ListTab(atlas_);
		tab_ = list_;
	}

	public override void Destroy()
	{
		list_.Destroy();
		list_ = null;
		base.Destroy();
	}

	protected override void SetSwipeRect()
	{
		range_layer_ = ae_bg_[3];
		SetSwipeLayer(range_layer_);
	}

	protected override void Update()
	{
		if (!tab_init_)
		{
			list_.Init(range_layer_);
			tab_init_ = true;
		}
		base.Update();
	}

	public void ChangeTabCursor(Type type)
	{
		if (tab_ != list_) { ChangeTab(list_); }
	}
}
