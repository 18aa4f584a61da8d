/*
 * Keeps the floors the server sent, keyed by floor number: AddDataList adds or replaces them,
 * GetData looks one up and answers null for a floor not sent, and Init empties the store.
 */
using System.Collections.Generic;

/// <summary>
/// The floors ahead, with their enemies, as the server sends them.
/// </summary>
public static class FloorData
{
	public class FloorInfo
	{
		public int Floor { get; internal set; }
		public int ReturnBonus { get; internal set; }
		public Web.ApiGetEnemyList.ResultEnemyData[] Enemys { get; internal set; }
	}

	private static Dictionary<int, FloorInfo> dic_ = new Dictionary<int, FloorInfo>();

	public static FloorInfo GetData(int floor)
	{
		FloorInfo info;
		return dic_.TryGetValue(floor, out info) ? info : null;
	}

	public static void AddDataList(Web.ApiGetEnemyList.ResultEnemyFloorData[] list)
	{
		if (list == null) { return; }
		foreach (var f in list)
		{
			// A floor that is sent again overwrites its earlier entry.
			dic_[f.floor] = new FloorInfo { Floor = f.floor, ReturnBonus = f.return_bonus, Enemys = f.enemys };
		}
	}

	public static void Init()
	{
		dic_ = new Dictionary<int, FloorInfo>();
	}
}
