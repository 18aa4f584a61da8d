using System.Collections.Generic;

/// <summary>
/// A hero the player owns, as the server keeps it.
/// </summary>
public class HeroData : CharaData
{
	private static Dictionary<int, HeroData> dic_ = new Dictionary<int, HeroData>();
	private static List<HeroData> list_ = new List<HeroData>();

	public OriginHero Origin { get; private set; }
	public int Id { get; private set; }
	public int Rank { get; private set; }
	public int SortId { get; private set; }
	public int EscapeFloor { get; private set; }

	public override OriginChara OriginBase
	{
		get { return Origin; }
	}

	/// <summary>Rarity, 1 up: one more than the rank.</summary>
	public int Rare
	{
		get { return Rank + 1; }
	}

	internal void SetWeapon(WeaponData weapon)
	{
		Weapon = weapon;
	}

	/// <summary>A hero of that kind at level 1 that nobody owns, for showing.</summary>
	public static HeroData CreateDummy(OriginHero origin)
	{
		var hero = new HeroData { Origin = origin, Rank = origin.Rank, Lv = 1 };
		hero.Hp = hero.HpMax;
		return hero;
	}

	/// <summary>In the order the server keeps them.</summary>
	public static void Sort()
	{
		list_.Sort((a, b) => a.SortId != b.SortId ? a.SortId.CompareTo(b.SortId) : a.Id.CompareTo(b.Id));
	}

	/// <summary>Attack with the job's power-up rate.</summary>
	public override int Attack
	{
		get
		{
			float rate = CommonData.GetPowUpRate(Origin.Job);
			return Weapon == null
				? GameCalc.AttackCalc(Origin.AtkBase, 0, 0, rate)
				: GameCalc.AttackCalc(Origin.AtkBase, Weapon.Power, Weapon.Lv, rate);
		}
	}

	public static HeroData GetData(int id)
	{
		HeroData hero;
		return dic_.TryGetValue(id, out hero) ? hero : null;
	}

	public static List<HeroData> GetList()
	{
		return list_;
	}

	/// <summary>Adds the hero the server sent, or brings an owned one up to date.</summary>
	public static void AddData(Web.Api.ResultUnitData data)
	{
		HeroData hero = GetData(data.id);
		if (hero == null)
		{
			hero = new HeroData();
			hero.Id = data.id;
			dic_[data.id] = hero;
			list_.Add(hero);
		}
		hero.Origin = OriginHero.GetData(data.label);
		hero.Rank = data.rank;
		hero.Lv = data.lv;
		hero.Hp = data.hp;
		hero.SortId = data.sort_id;
		hero.EscapeFloor = data.escape_floor;
		if (data.weapon_id != 0 && WeaponData.GetData(data.weapon_id) != null) { EquipData.UpdateEquip(data.id, data.weapon_id); }
	}

	public static void Init()
	{
		dic_ = new Dictionary<int, HeroData>();
		list_ = new List<HeroData>();
	}

	public static void OnDestroy()
	{
		dic_.Clear();
		list_.Clear();
	}
}
