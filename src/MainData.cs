/// <summary>
/// What the battle keeps between scenes: the floors ahead.
/// </summary>
public static class MainData
{
	public static void Init()
	{
		FloorData.Init();
	}

	public static void OnDestroy()
	{
		FloorData.Init();
	}
}
