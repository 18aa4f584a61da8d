/// <summary>
/// The options: music on or off, then sound effects on or off, saved with the language in use.
/// </summary>
public struct Option
{
	private enum Step { BGM, SE, END }

	private Step step_;
	private Popup.TwoWindow win_;
	private int bgm_;

	public bool Done { get; private set; }

	public void Start()
	{
		Done = false;
		step_ = Step.BGM;
		win_ = new Popup.TwoWindow(OriginSysText.GetData("MENU_OPTION").Text + ": BGM", UserText.NO, UserText.YES);
	}

	public void Update()
	{
		if (Done || !win_.Done) { return; }
		if (step_ == Step.BGM)
		{
			bgm_ = win_.Result ? 1 : 0;
			step_ = Step.SE;
			win_ = new Popup.TwoWindow(OriginSysText.GetData("MENU_OPTION").Text + ": SE", UserText.NO, UserText.YES);
			return;
		}
		SaveData.SaveOption(bgm_, win_.Result ? 1 : 0, CommonData.Language.ToString(), true);
		step_ = Step.END;
		Done = true;
	}
}
