using System.Collections.Generic;
using OutFrame;

/// <summary>
/// The hero list of the hero page: a row a hero, in the order the sort window sets; a tapped row
/// opens the hero's detail.
/// </summary>
public class ListTab : FrameTab<EquipFrame>
{
	public static ListTab Instance_;

	private List<HeroData> list_ = new List<HeroData>();
	private Popup.CharaDetailWindow window_;
	private Popup.ReturnCharaWindow return_;
	private Popup.AbilityRisingWindow rising_;
	private HeroData hero_;
	private Web.ApiHeroLvUp api_lv_;
	private Web.ApiHeroRankUp api_rank_;

	/// <summary>A tapped hero is offered to be dismissed instead of shown.</summary>
	public bool Dismiss;

	public ListTab(Garrimex.Atlas atlas) : base(() => new EquipFrame(atlas))
	{
		Instance_ = this;
	}

	public override void Destroy()
	{
		Instance_ = null;
		base.Destroy();
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);
		Sort();
		is_ready_ = true;
	}

	/// <summary>Shown again: sorted again, with the heroes hired or dismissed meanwhile.</summary>
	public override void Start()
	{
		if (Initialised) { Sort(); }
	}

	public override void End()
	{
		foreach (var h in list_) { if (h.IconSpine != null) { h.IconSpine.Visible = false; } }
	}

	/// <summary>By the saved sort: level, rarity, attack or hp, up or down; all heroes or the party's.</summary>
	public void Sort()
	{
		int type = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE);
		bool down = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER) == 1;
		bool party = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL) == 1;
		list_ = HeroData.GetList().FindAll(h => !party || h.PartyIndex >= 0);
		System.Func<HeroData, int> key = h => type == 1 ? h.Rare : type == 2 ? h.Attack : type == 3 ? h.HpMax : h.Lv;
		list_.Sort((a, b) => down ? key(b).CompareTo(key(a)) : key(a).CompareTo(key(b)));
		SetItemCount(list_.Count, DISP_COUNT - 1);
	}

	public override void Update()
	{
		if (!is_ready_) { return; }
		if (Busy()) { return; }
		swipe_.Update();
		if (!SwipeAreaTouchCheck()) { return; }
		foreach (var f in frames_)
		{
			if (f.DispData != null && f.TapEquip)
			{
				hero_ = f.DispData;
				if (Dismiss) { return_ = new Popup.ReturnCharaWindow(hero_); }
				else { window_ = new Popup.CharaDetailWindow(hero_); }
				OutGame.Command = true;
				break;
			}
		}
	}

	/// <summary>
	/// What follows the detail window: the levels bought go to the server, an evolution is asked
	/// of it and shown; a dismissed hero leaves for its popularity.
	/// </summary>
	private bool Busy()
	{
		if (window_ != null)
		{
			if (!window_.Done) { return true; }
			if (window_.TotalUp > 0) { api_lv_ = new Web.ApiHeroLvUp(hero_, window_.TotalUp); }
			if (window_.IsEvo)
			{
				mygame.Script.Data.PrevUnit = hero_.Clone();
				api_rank_ = new Web.ApiHeroRankUp(hero_.Id);
			}
			window_ = null;
		}
		if (api_lv_ != null)
		{
			if (!api_lv_.Done) { return true; }
			HeroData.AddData(api_lv_.Result.hero);
			api_lv_ = null;
		}
		if (api_rank_ != null)
		{
			if (!api_rank_.Done) { return true; }
			var rev = ItemData.GetData(hero_.Origin.RevItem);
			rev.Num -= hero_.Origin.RevItemNum;
			HeroData.AddData(api_rank_.Result.hero);
			mygame.Script.Data.Unit = hero_;
			rising_ = new Popup.AbilityRisingWindow(hero_, Popup.AbilityRisingWindow.Situation.EVO);
			api_rank_ = null;
		}
		if (rising_ != null)
		{
			if (!rising_.Done) { return true; }
			rising_ = null;
		}
		if (return_ != null)
		{
			if (!return_.Done) { return true; }
			if (return_.Result)
			{
				CommonData.Popular += hero_.Popular;
				if (hero_.PartyIndex >= 0) { Party.Out(hero_); }
				HeroData.Remove(hero_);
				new Web.ApiHeroReturn(hero_.Id);
			}
			return_ = null;
		}
		if (OutGame.Command)
		{
			OutGame.Command = false;
			Sort();
		}
		return false;
	}

	public override void Disp()
	{
		if (!is_ready_) { return; }
		int i = 0;
		float y = SwipeY;
		foreach (var hero in list_)
		{
			bool show = i < DISP_COUNT && IsDispRange(y);
			if (hero.IconSpine != null) { hero.IconSpine.Visible = show; }
			if (show)
			{
				frames_[i].SetData(hero);
				frames_[i++].Disp(y);
			}
			y -= frame_height_;
		}
		for (; i < DISP_COUNT; ++i) { frames_[i].SetData(null); }
		swipe_.DispScrollBar();
	}
}
