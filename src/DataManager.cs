/// <summary>
/// The account's data: made empty after install, filled by the login.
/// </summary>
public static class DataManager
{
	public static void Init()
	{
		WeaponData.Init();
		HeroData.Init();
		ItemData.Init();
		ShopData.Init();
		SummonListData.Init();
	}

	public static void OnDestroy()
	{
		SummonListData.OnDestroy();
		ShopData.OnDestroy();
		HeroData.OnDestroy();
		WeaponData.OnDestroy();
	}
}
