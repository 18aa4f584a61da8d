using System.Collections.Generic;
using OutFrame;

/// <summary>
/// The weapon list of the bag page: a row a weapon, in the order the sort window sets. A row's
/// button opens the weapon's detail; the rest of the row picks the weapon to give to a hero.
/// </summary>
public class WeaponTab : FrameTab<WeaponTab.WeaponFrame>
{
	/// <summary>A weapon's row: name, level, rank and icon; the row's button opens the detail.</summary>
	public class WeaponFrame : BaseFrame
	{
		public WeaponData Data;

		public WeaponFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.ITEM)
		{
		}

		public bool Tap
		{
			get { return ae_ != null && Data != null && ae_[7].Tap; }
		}

		/// <summary>The rest of the row: the weapon is picked to be given to a hero.</summary>
		public bool TapRow
		{
			get { return ae_ != null && Data != null && ae_[0].Tap; }
		}

		public override void Disp(float pos)
		{
			if (ae_ == null || Data == null) { return; }
			ae_[14].String = Data.Name;
			ae_[13].String = Data.Hero != null ? Data.Hero.Name : string.Empty;
			ae_[11].Number = Data.Lv;
			ae_[9].Number = Data.Origin.Rare;
			base.Disp(pos);
		}
	}

	public static WeaponTab Instance_;

	private List<WeaponData> list_ = new List<WeaponData>();
	private Popup.WeaponDetailWindow window_;
	private WeaponData weapon_;

	public WeaponTab(Garrimex.Atlas atlas) : base(() => new WeaponFrame(atlas))
	{
		Instance_ = this;
	}

	/// <summary>The weapons listed.</summary>
	public int Count
	{
		get { return list_.Count; }
	}

	public override void Destroy()
	{
		Instance_ = null;
		base.Destroy();
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);
		SetItemCount(list_.Count, DISP_COUNT - 1);
		is_ready_ = true;
	}

	/// <summary>The held weapons of one type, or of every type for NONE.</summary>
	public void ListAdd(ID.ARM_TYPE type)
	{
		foreach (var w in WeaponData.GetList())
		{
			if ((type == ID.ARM_TYPE.NONE || w.Origin.Type == type) && !list_.Contains(w)) { list_.Add(w); }
		}
	}

	public void ListClear()
	{
		list_.Clear();
	}

	/// <summary>By the saved sort: level, rarity, power or the holder's hp, up or down; all weapons or the party's.</summary>
	public void Sort()
	{
		int type = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.TYPE);
		bool down = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ORDER) == 1;
		bool party = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ALL) == 1;
		list_ = WeaponData.GetList().FindAll(w => !party || (w.Hero != null && w.Hero.PartyIndex >= 0));
		System.Func<WeaponData, int> key = w => type == 1 ? w.Origin.Rare : type == 2 ? w.Power : type == 3 ? (w.Hero != null ? w.Hero.HpMax : 0) : w.Lv;
		list_.Sort((a, b) => down ? key(b).CompareTo(key(a)) : key(a).CompareTo(key(b)));
		if (is_ready_) { SetItemCount(list_.Count, DISP_COUNT - 1); }
	}

	public override void Update()
	{
		if (!is_ready_) { return; }
		if (window_ != null)
		{
			if (!window_.Done) { return; }
			if (window_.TotalUp > 0) { new Web.ApiWeaponLvUp(weapon_, window_.TotalUp); }
			window_ = null;
			OutGame.Command = false;
			list_ = list_.FindAll(w => WeaponData.GetList().Contains(w));
			SetItemCount(list_.Count, DISP_COUNT - 1);
		}
		swipe_.Update();
		if (!SwipeAreaTouchCheck()) { return; }
		foreach (var f in frames_)
		{
			if (f.Tap)
			{
				weapon_ = f.Data;
				window_ = new Popup.WeaponDetailWindow(f.Data);
				OutGame.Command = true;
				break;
			}
			if (f.TapRow)
			{
				BaggagePage.Instance_.HaveEquipProv = f.Data;
				BaggagePage.Instance_.SetEquipMode(true);
				break;
			}
		}
	}

	public override void Disp()
	{
		if (!is_ready_) { return; }
		DispRows(list_, (f, w) => f.Data = w);
	}
}
