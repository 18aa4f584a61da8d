/*
 * Lists the mailbox in a scrolling tab and takes one mail at a time through a chain: a tapped row
 * opens the mail window, a Yes sends the reward request, and the server's answer either adds the
 * reward to the player's data or shows why it was refused. OutGame.Command stays set from the tap
 * until the chain ends.
 */
using OutFrame;

/// <summary>
/// The mail page: a row a mail; a row's button opens the mail window, and a Yes takes the reward
/// through the server.
/// </summary>
public class MailPage : BasePage
{
	private readonly MailTab mail_;

	public MailPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.MAIL);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		mail_ = new MailTab(atlas_);
	}

	public override void Destroy()
	{
		mail_.Destroy();
		base.Destroy();
	}

	protected override void SetSwipeRect()
	{
		// The same background layer bounds both the page's swipe and the tab's rows.
		SetSwipeLayer(ae_bg_[3]);
		mail_.Init(ae_bg_[3]);
		tab_ = mail_;
	}

	/// <summary>One mail: its title, its text, and the button that opens it.</summary>
	private class MailFrame : BaseFrame
	{
		public MailFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.ITEM)
		{
		}

		public MailData Data { get; set; }

		public bool TapOpen
		{
			// The tap counts only when the frame holds a mail, so empty rows never open anything.
			get { return Data != null && ae_[7].Tap; }
		}

		public override void Disp(float pos)
		{
			if (Data == null) { return; }
			ae_[14].String = Data.Title;
			ae_[13].String = Data.Text;
			// The label appears only for state 0, a mail whose reward is not taken yet.
			ae_[8].String = Data.State == 0 ? OriginSysText.GetData("MENU_MAIL").Text : string.Empty;
			base.Disp(pos);
		}
	}

	private class MailTab : FrameTab<MailFrame>
	{
		private MailData open_;
		private Popup.MailWindow window_;
		private Web.ApiGetMailReward api_;
		private Popup.OneWindow refused_;

		public MailTab(Garrimex.Atlas atlas) : base(() => new MailFrame(atlas))
		{
		}

		public override void Init(Garrimex.AeLayer range_layer)
		{
			SwipeInit(range_layer, 0.25f);
			Start();
			is_ready_ = true;
		}

		public override void Start()
		{
			SetItemCount(MailData.GetList().Count, DISP_COUNT - 1);
		}

		public override void Update()
		{
			if (!is_ready_) { return; }
			if (window_ != null)
			{
				// Each stage returns once it ends, so the next stage first runs on a later Update
				// and a tap is never read in the same frame.
				if (!window_.Done) { return; }
				if (window_.Result) { api_ = new Web.ApiGetMailReward(open_.Id); }
				else { OutGame.Command = false; }
				window_ = null;
				return;
			}
			if (api_ != null)
			{
				if (!api_.Done) { return; }
				Take(api_.Result);
				api_ = null;
				return;
			}
			if (refused_ != null)
			{
				// After a refusal, the command flag stays set until this popup closes.
				if (!refused_.Done) { return; }
				refused_ = null;
				OutGame.Command = false;
			}
			swipe_.Update();
			if (!SwipeAreaTouchCheck()) { return; }
			foreach (var f in frames_)
			{
				if (f.TapOpen)
				{
					open_ = f.Data;
					window_ = new Popup.MailWindow(open_);
					OutGame.Command = true;
					break;
				}
			}
		}

		/// <summary>The server's answer: the reward granted, or the reason it was refused.</summary>
		private void Take(Web.ApiGetMailReward.ResultData result)
		{
			// The server's state is stored before success is checked, so a refused mail also takes
			// it.
			open_.SetState(result.state);
			if (result.success != (int)Web.ApiGetMailReward.RewardResult.SUCCESS)
			{
				// The text key is MAIL_RESULT_ followed by the RewardResult member's name, so each
				// refusal value needs its own system text.
				refused_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_RESULT_" + (Web.ApiGetMailReward.RewardResult)result.success).Text, UserText.QUIT_CLOSE);
				return;
			}
			if (result.sx_coin != null) { CommonData.UpdateSmileCoin(result.sx_coin); }
			CommonData.Money += result.money;
			CommonData.Popular += result.popular;
			// An item is added only when it has a non-empty label.
			if (result.item != null && !string.IsNullOrEmpty(result.item.label)) { ItemData.AddData(result.item.label, result.item.count); }
			if (result.weapon != null) { foreach (var w in result.weapon) { WeaponData.AddWeapon(w); } }
			if (result.hero != null) { foreach (var h in result.hero) { HeroData.AddData(h); } }
			// This clears the flag only on success; a refusal clears it when the popup closes.
			OutGame.Command = false;
		}

		public override void Disp()
		{
			if (!is_ready_) { return; }
			DispRows(MailData.GetList(), (f, mail) => f.Data = mail);
		}
	}
}
