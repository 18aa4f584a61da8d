using OutFrame;

/// <summary>
/// The summon list of the hero page: the heroes on offer with their price and the time to the
/// next list; a tapped one is hired for its price once confirmed. When the time is up, the server
/// gives a new list.
/// </summary>
public class SummonTab : FrameTab<SummonTab.SummonFrame>
{
	/// <summary>An offered hero's row: name and price; the row's button hires.</summary>
	public class SummonFrame : BaseFrame
	{
		public SummonListData Data;

		public SummonFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.ITEM)
		{
		}

		public bool Tap
		{
			get { return ae_ != null && Data != null && ae_[7].Tap; }
		}

		public override void Disp(float pos)
		{
			if (ae_ == null || Data == null) { return; }
			ae_[14].String = Data.Name;
			ae_[13].String = Data.Origin.OriginClass.Name;
			ae_[11].Number = Data.Price;
			ae_[9].Number = Data.Origin.Rank + 1;
			ae_[8].String = OriginSysText.GetData(Data.UseSmileCoin ? "DIALOG_COM_USE_SX_COIN" : "DIALOG_SHOP_BUY").Text;
			base.Disp(pos);
		}
	}

	private Web.ApiGetSummonList api_;
	private Popup.TwoWindow confirm_;
	private SummonListData hire_;
	private Web.ApiSummon api_hire_;

	public SummonTab(Garrimex.Atlas atlas) : base(() => new SummonFrame(atlas))
	{
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);
		SetItemCount(SummonListData.Count(), DISP_COUNT - 1);
		is_ready_ = true;
	}

	public override void Start()
	{
		SetItemCount(SummonListData.Count(), DISP_COUNT - 1);
	}

	public override void Update()
	{
		if (!is_ready_) { return; }
		if (api_ != null)
		{
			if (!api_.Done) { return; }
			SummonListData.AddData(api_.Result);
			SetItemCount(SummonListData.Count(), DISP_COUNT - 1);
			api_ = null;
		}
		else if (SummonListData.UpdateTime <= 0)
		{
			api_ = new Web.ApiGetSummonList();
			return;
		}
		if (api_hire_ != null)
		{
			if (!api_hire_.Done) { return; }
			HeroData.AddData(api_hire_.Result.hero);
			api_hire_ = null;
		}
		if (confirm_ != null)
		{
			if (!confirm_.Done) { return; }
			if (confirm_.Result) { Hire(hire_); }
			confirm_ = null;
			OutGame.Command = false;
		}
		swipe_.Update();
		if (!SwipeAreaTouchCheck()) { return; }
		foreach (var f in frames_)
		{
			if (f.Tap && CanPay(f.Data))
			{
				hire_ = f.Data;
				confirm_ = new Popup.TwoWindow(hire_.Name + " " + hire_.Price, UserText.NO, UserText.YES);
				OutGame.Command = true;
				break;
			}
		}
	}

	private static bool CanPay(SummonListData data)
	{
		return data.UseSmileCoin ? CommonData.SmileCoin >= data.Price : CommonData.Money >= data.Price;
	}

	/// <summary>The price is paid (free coins before the others) and the server is asked for the hero, who joins at level 1.</summary>
	private void Hire(SummonListData data)
	{
		if (data.UseSmileCoin)
		{
			uint price = (uint)data.Price;
			uint free = System.Math.Min(price, CommonData.SmileCoinFree);
			CommonData.SmileCoinFree -= free;
			uint ads = System.Math.Min(price - free, CommonData.SmileCoinAds);
			CommonData.SmileCoinAds -= ads;
			CommonData.SmileCoinPay -= price - free - ads;
		}
		else
		{
			CommonData.Money -= data.Price;
		}
		api_hire_ = new Web.ApiSummon(data.Id);
		SummonListData.Remove(data);
		SetItemCount(SummonListData.Count(), DISP_COUNT - 1);
	}

	public override void Disp()
	{
		if (!is_ready_) { return; }
		DispRows(SummonListData.GetList(), (f, data) => f.Data = data);
	}
}
