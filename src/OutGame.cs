/// <summary>
/// The out-game part of the Main scene: the footer and its pages.
/// </summary>
public static class OutGame
{
	private static FooterMenu footer_;

	/// <summary>A page's command (a request or a window) is under way.</summary>
	public static bool Command;

	/// <summary>Tabs and footer wait while a command is under way.</summary>
	public static bool PauseTab
	{
		get { return Command; }
	}

	public static void Init()
	{
		Command = false;
		footer_ = new FooterMenu();
		footer_.Init();
	}

	public static void OnDestroy()
	{
		if (footer_ != null)
		{
			footer_.Destroy();
			footer_ = null;
		}
	}

	public static void Update()
	{
		footer_.Update();
		footer_.Disp();
	}

	/// <summary>The pages' texts follow the language.</summary>
	public static void ChangeLanguage()
	{
		if (footer_ != null) { footer_.ChangeLanguage(); }
	}
}
