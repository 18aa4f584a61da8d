/*
 * Lists the bag's item stacks in a scrolling tab. A tapped sell button remembers its item and
 * opens the sell window; Update then waits for that window, sends a sell request when the count
 * chosen is above zero, and clears OutGame.Command.
 */
using OutFrame;

/// <summary>
/// The item list of the bag page: a row an item; a row's sell button opens the sell window.
/// </summary>
public class ItemTab : FrameTab<ItemFrame>
{
	private Popup.ItemSellWindow window_;
	private ItemData item_;

	public ItemTab(Garrimex.Atlas atlas) : base(() => new ItemFrame(atlas))
	{
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);
		SetItemCount(ItemData.GetList().Count, DISP_COUNT - 1);
		is_ready_ = true;
	}

	public override void Start()
	{
		SetItemCount(ItemData.GetList().Count, DISP_COUNT - 1);
	}

	public override void Update()
	{
		if (!is_ready_) { return; }
		if (window_ != null)
		{
			if (!window_.Done) { return; }
			// item_ is kept from the tap, because the frame may show another item by the time the
			// window closes.
			if (window_.TotalUp > 0) { new Web.ApiItemSell(item_, window_.TotalUp); }
			window_ = null;
			OutGame.Command = false;
		}
		swipe_.Update();
		if (!SwipeAreaTouchCheck()) { return; }
		foreach (var f in frames_)
		{
			if (f.TapSale)
			{
				item_ = f.DispData;
				window_ = new Popup.ItemSellWindow(f.DispData);
				OutGame.Command = true;
				break;
			}
		}
	}

	public override void Disp()
	{
		if (!is_ready_) { return; }
		// A row is set again only when it has no item or its item has changed.
		DispRows(ItemData.GetList(), (f, item) => { if (item == null || f.DispData != item) { f.SetData(item); } });
	}
}
