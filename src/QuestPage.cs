using System.Collections.Generic;

/// <summary>
/// The quest page: the quests open to the player with their counts, and the window of each quest
/// completed, with its reward. Its menu's first button returns the party to the first floor for
/// the return bonus, once the player says yes in Return1FWindow.
/// </summary>
public class QuestPage : BasePage
{
	private readonly Garrimex.AePlayer menu_ae_;
	private readonly QuestTab quest_;
	private Popup.Return1FWindow return_;
	private QuestData complete_;
	private Popup.QuestCompeteWindow compete_;
	private Popup.PointGetWindow point_;

	public QuestPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.QUEST);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		menu_ae_ = Loader.AePlayer.Load(Id.Ae.LIST, atlas_, false);
		quest_ = new QuestTab(atlas_);
	}

	public override void Init()
	{
		ChangeLanguage();
		foreach (int button in new[] { 4, 10, 12, 14 }) { menu_ae_[button].Visible = false; }
		menu_ae_.Loop = false;
		menu_ae_.Play();
	}

	public override void Start()
	{
		base.Start();
		StartTutorial(Popup.TutorialWindow.Type.QUEST);
	}

	public override void Destroy()
	{
		quest_.Destroy();
		menu_ae_.Delete();
		base.Destroy();
	}

	public override void ChangeLanguage()
	{
		menu_ae_[3].String = OriginSysText.GetData("MENU_1F_RETURN").Text;
	}

	protected override void SetSwipeRect()
	{
		SetSwipeLayer(ae_bg_[3]);
		quest_.Init(ae_bg_[3]);
		tab_ = quest_;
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
		if (UpdateComplete()) { return; }
		if (!OutGame.PauseTab && menu_ae_[1].Tap)
		{
			return_ = new Popup.Return1FWindow();
			OutGame.Command = true;
		}
	}

	/// <summary>
	/// A completed quest shows its window; a point-gain quest then shows its points with the
	/// popularity before and after, and adds them.
	/// </summary>
	private bool UpdateComplete()
	{
		if (compete_ != null)
		{
			if (!compete_.Done) { return true; }
			compete_ = null;
			OutGame.Command = false;
			FBase.AchievementOfQuest(complete_.Label, complete_.Name);
			if (complete_.Origin.Type == ID.QUEST_TYPE.QTYP_0100)
			{
				point_ = new Popup.PointGetWindow(complete_.Effect.Value);
				OutGame.Command = true;
			}
			quest_.Start();
		}
		if (point_ != null)
		{
			if (!point_.Done) { return true; }
			CommonData.Popular += complete_.Effect.Value;
			point_ = null;
			OutGame.Command = false;
		}
		complete_ = OutGame.PauseTab ? null : QuestData.NextComplete();
		if (complete_ == null) { return false; }
		compete_ = new Popup.QuestCompeteWindow(complete_);
		OutGame.Command = true;
		return true;
	}

	protected override void Disp()
	{
		base.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		menu_ae_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
	}

	/// <summary>One quest: its name, its text, and its count against the count it asks for.</summary>
	private class QuestFrame : OutFrame.BaseFrame
	{
		public QuestFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.ITEM)
		{
		}

		public QuestData Data { get; set; }

		public override void Disp(float pos)
		{
			if (Data == null) { return; }
			ae_[14].String = Data.Name;
			ae_[13].String = Data.Text;
			ae_[8].String = Data.IsComplete ? OriginSysText.GetData("DIALOG_QUEST_COMP").Text : Data.Count + "/" + Data.Effect.Value;
			base.Disp(pos);
		}
	}

	private class QuestTab : FrameTab<QuestFrame>
	{
		public QuestTab(Garrimex.Atlas atlas) : base(() => new QuestFrame(atlas))
		{
		}

		public override void Init(Garrimex.AeLayer range_layer)
		{
			SwipeInit(range_layer, 0.25f);
			Start();
			is_ready_ = true;
		}

		/// <summary>The quests whose earlier quests are done.</summary>
		private static List<QuestData> Open()
		{
			return QuestData.GetList().FindAll(q => q.IsEnable);
		}

		public override void Start()
		{
			if (Initialised) { SetItemCount(Open().Count, DISP_COUNT - 1); }
		}

		public override void Disp()
		{
			if (!is_ready_) { return; }
			DispRows(Open(), (f, quest) => f.Data = quest);
		}
	}
}
