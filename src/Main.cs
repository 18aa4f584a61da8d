/// <summary>
/// The "Main" scene: the battle above, the out-game pages below.
/// </summary>
public class Main : Garrimex.BaseScene
{
	/// <summary>While set, the battle stands still (a window is open over it).</summary>
	public static bool Pause;

	private void Start()
	{
		Pause = false;
		InGame.Init();
		OutGame.Init();
		BgmPlayer.Play(Id.Bgm.BGM_BATTLE, 1f, OriginBgm.GetData((int)Id.Bgm.BGM_BATTLE).Repeat);
		Garrimex.Fade.In(Config.FADE_SPEED);
	}

	private void OnDestroy()
	{
		OutGame.OnDestroy();
		InGame.OnDestroy();
		SaveData.Save();
	}

	public override void UpdateMain()
	{
		InGame.Update();
		OutGame.Update();
	}
}
