/// <summary>
/// The account's data: made empty after install, filled by the login.
/// </summary>
public static class DataManager
{
	public static void Init()
	{
		WeaponData.Init();
		HeroData.Init();
		ShopData.Init();
	}

	public static void OnDestroy()
	{
		ShopData.OnDestroy();
		HeroData.OnDestroy();
		WeaponData.OnDestroy();
	}
}
