/// <summary>
/// Sound set-up and the volumes the options and debug panels change.
/// </summary>
public static class SoundSystem
{
	public static void Init()
	{
		SePlayer.Init();
		BgmPlayer.Init();
	}

	public static void OnDestroy()
	{
		BgmPlayer.Destroy();
		SePlayer.Destroy();
	}

	public static void ChangeBgmVolume(float v)
	{
		Garrimex.Bgm.Volume = v;
		BgmPlayer.UpdateVolume();
	}

	public static void ChangeSeVolume(float v)
	{
		Garrimex.Se.Volume = v;
	}
}
