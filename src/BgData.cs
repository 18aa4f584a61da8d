/// <summary>
/// Which battle background a floor shows: the background list in turn, ten floors each.
/// </summary>
public static class BgData
{
	public static Id.Atlas GetAtlasId(int floor)
	{
		int row = (System.Math.Max(1, floor) - 1) / 10 % OriginBgBattle.Count;
		return (Id.Atlas)OriginBgBattle.GetData(row).AtlasID;
	}
}
