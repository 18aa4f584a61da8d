/// <summary>
/// Paths of what the app ships in Resources.
/// </summary>
public static class Data
{
	/// <summary>Packaged animations, indexed by Id.PkgAe.</summary>
	public static string[] PkgAeList = { "PkgAe/DOWNLOAD", null, null, "PkgAe/TWO_WINDOW", "PkgAe/ONE_WINDOW" };

	/// <summary>Packaged atlases, indexed by Id.PkgAtlas.</summary>
	public static string[] PkgAtlasList = { "PkgAtlas/DOWNLOAD", "PkgAtlas/SYSWINDOW" };
}
