using System.Collections.Generic;

/// <summary>
/// An enemy of a floor, as the floor's enemy list gives it: kind, level, weapon and drop.
/// </summary>
public class EnemyData : CharaData
{
	private static readonly Dictionary<int, EnemyData[]> floors_ = new Dictionary<int, EnemyData[]>();

	public OriginEnemy Origin { get; private set; }
	public OriginDropItem OriginDropItem { get; private set; }

	public bool FloorBoss
	{
		get { return Origin.IsBoss; }
	}

	public override OriginChara OriginBase
	{
		get { return Origin; }
	}

	/// <summary>The floor's id-th enemy, made at full hit points the first time it is asked for.</summary>
	public static EnemyData GetData(int floor, int id)
	{
		EnemyData[] list;
		if (!floors_.TryGetValue(floor, out list))
		{
			var enemys = FloorData.GetData(floor).Enemys;
			list = new EnemyData[enemys.Length];
			floors_[floor] = list;
		}
		if (list[id] == null)
		{
			var e = FloorData.GetData(floor).Enemys[id];
			var data = new EnemyData { Origin = OriginEnemy.GetData(e.label), Lv = e.lv, OriginDropItem = OriginDropItem.GetData(e.drop) };
			if (!string.IsNullOrEmpty(e.weapon)) { data.Weapon = WeaponData.CreateEnemyWeapon(OriginWeapon.GetData(e.weapon), e.weapon_lv); }
			data.Hp = data.HpMax;
			list[id] = data;
		}
		return list[id];
	}

	/// <summary>The floor's enemies, in the list's order.</summary>
	public static int Count(int floor)
	{
		var info = FloorData.GetData(floor);
		return info == null || info.Enemys == null ? 0 : info.Enemys.Length;
	}

	/// <summary>A floor left behind keeps no enemies.</summary>
	public static void Clear()
	{
		floors_.Clear();
	}
}
