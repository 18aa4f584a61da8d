using UnityEngine;

/// <summary>
/// What heroes and enemies share in battle: level, hit points, weapon and the figures derived from
/// them by GameCalc.
/// </summary>
public abstract class CharaData
{
	public abstract OriginChara OriginBase { get; }

	public int Lv { get; protected set; }
	public int Hp { get; protected set; }
	public WeaponData Weapon { get; protected set; }

	public int HpMax
	{
		get { return GameCalc.HpCalc(this); }
	}

	/// <summary>Base attack raised by the weapon's power and level.</summary>
	public virtual int Attack
	{
		get
		{
			return Weapon == null
				? GameCalc.AttackCalc(OriginBase.AtkBase, 0, 0, 1.0f)
				: GameCalc.AttackCalc(OriginBase.AtkBase, Weapon.Power, Weapon.Lv, 1.0f);
		}
	}

	public int Power
	{
		get { return GameCalc.PowerCalc(Attack, HpMax); }
	}

	/// <summary>The skeleton for the weapon held (a bare-handed one without).</summary>
	public virtual Id.Prefab Prefab
	{
		get { return OriginBase.Prefabs[(int)(Weapon != null ? Weapon.Origin.Type : ID.ARM_TYPE.NONE)]; }
	}

	public OriginSkill Skill
	{
		get { return OriginBase.OriginSkill; }
	}

	public OriginSkillEffect SkillEffect
	{
		get { return OriginBase.OriginSkill.Effect; }
	}

	public Color Color
	{
		get { return OriginBase.Color; }
	}

	public Color Color2
	{
		get { return OriginBase.Color2; }
	}

	public void AddHp(int value)
	{
		Hp = System.Math.Min(HpMax, Hp + value);
	}

	public virtual void SubHp(int damage)
	{
		Hp = System.Math.Max(0, Hp - damage);
	}
}
