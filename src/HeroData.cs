using System.Collections.Generic;

/// <summary>
/// A hero the player owns, as the server keeps it.
/// </summary>
public class HeroData : CharaData
{
	private static Dictionary<int, HeroData> dic_ = new Dictionary<int, HeroData>();
	private static List<HeroData> list_ = new List<HeroData>();

	private SpineController icon_;

	public OriginHero Origin { get; private set; }
	public int Id { get; private set; }
	public int Rank { get; private set; }
	public int SortId { get; private set; }
	public int EscapeFloor { get; private set; }

	/// <summary>The party slot, or -1 out of the party.</summary>
	public int PartyIndex { get; set; } = -1;

	public string Name { get { return Origin.Name; } }
	public string JobStr { get { return Origin.OriginClass.Name; } }
	public int Find { get { return GameCalc.FindCalc(this); } }
	public long Popular { get { return GameCalc.GetHeroPopular(this); } }
	public bool IsDead { get { return Hp <= 0; } }

	/// <summary>The hero's figure in the lists, made on first use.</summary>
	public SpineController IconSpine
	{
		get
		{
			if (icon_ == null)
			{
				icon_ = SpineController.Create(this, Garrimex.Layer.ICON, this, ID.MOTION.IDLE);
				icon_.Visible = false;
			}
			return icon_;
		}
	}

	/// <summary>The icon shows the weapon held; with motion set it starts its idle motion again.</summary>
	public void UpdateIcon(bool motion)
	{
		if (Weapon != null) { IconSpine.SetAttachment(Weapon.Origin.Image, Weapon.Origin.Image); }
		else { IconSpine.SubWeaponAttachment(); }
		if (motion) { IconSpine.SetMotion(ID.MOTION.IDLE, true); }
	}

	/// <summary>A hero that falls leaves the party for DeadFloorCalc floors.</summary>
	public override void SubHp(int damage)
	{
		base.SubHp(damage);
		if (IsDead && EscapeFloor == 0) { EscapeFloor = CommonData.Floor + GameCalc.DeadFloorCalc(this); CommonData.Escape++; }
		UnsentData.UpdateHero(this);
	}

	/// <summary>A hero found fallen when the party loads stands up again.</summary>
	public void InitDeadProcess()
	{
		Hp = HpMax;
		UnsentData.UpdateHero(this);
	}

	/// <summary>Fallen heroes whose time away is over come back with full hit points.</summary>
	public static void ReturnFloor(int floor)
	{
		foreach (var hero in list_)
		{
			if (hero.EscapeFloor > 0 && floor >= hero.EscapeFloor)
			{
				hero.EscapeFloor = 0;
				hero.Hp = hero.HpMax;
				UnsentData.UpdateHero(hero);
			}
		}
	}

	/// <summary>Raises the level; the hit points rise with their maximum.</summary>
	public void LevelUp(int count)
	{
		int old = HpMax;
		Lv += count;
		Hp += HpMax - old;
	}

	public int GetEquipAttack(OriginWeapon weapon)
	{
		return GameCalc.AttackCalc(Origin.AtkBase, weapon.Power, 1, CommonData.GetPowUpRate(Origin.Job));
	}

	public int GetEquipPower(OriginWeapon weapon)
	{
		return GameCalc.PowerCalc(GetEquipAttack(weapon), HpMax);
	}

	/// <summary>The heroes whose two weapon types include the weapon's.</summary>
	public static List<HeroData> GetEquipList(WeaponData weapon)
	{
		return list_.FindAll(h => h.Origin.Equip1 == weapon.Origin.Type || h.Origin.Equip2 == weapon.Origin.Type);
	}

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

	/// <summary>A copy of the hero as it stands, for comparing after a change.</summary>
	public HeroData Clone()
	{
		var copy = (HeroData)MemberwiseClone();
		copy.icon_ = null;
		return copy;
	}

	/// <summary>The hero leaves the player.</summary>
	public static void Remove(HeroData hero)
	{
		if (hero.Weapon != null) { hero.Weapon.Hero = null; }
		if (hero.icon_ != null) { hero.icon_.Destroy(); }
		dic_.Remove(hero.Id);
		list_.Remove(hero);
	}

	public static void Init()
	{
		dic_ = new Dictionary<int, HeroData>();
		list_ = new List<HeroData>();
	}

	public static void OnDestroy()
	{
		foreach (var hero in list_) { if (hero.icon_ != null) { hero.icon_.Destroy(); } }
		dic_.Clear();
		list_.Clear();
	}
}
