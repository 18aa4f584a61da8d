/*
 * Gathers the game's number rules as static functions: time and number formatting, damage, heals,
 * drop chances, stat growth, upgrade costs, shop prices and return bonuses. Inputs are hero,
 * enemy, weapon and shop data plus global rates read from CommonData. Several formulas chain: for
 * example, IsDrop and IsSkillCrestDrop use FindCalc, and many results pass through Round or
 * RoundLong, which add 0.5 and truncate. Functions that call UnityEngine.Random give different
 * results on each call. GameManager wraps scene loading and creates or deletes the loader layer.
 */
using UnityEngine;

public static class GameCalc
{
	/// <summary>
	/// Splits seconds with division and remainder, so 3725 gives 1 h, 2 min, 5 s and the result
	/// "01:02:05". Hours are not wrapped, so 90000 gives "25:00:00".
	/// </summary>
	public static string TimeConversion(int time)
	{
		int hour = time / 3600;
		time %= 3600;
		int min = time / 60;
		time %= 60;
		int sec = time;

		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, (min > 59 ? 59 : min), (sec > 59 ? 59 : sec));
	}

	/// <summary>
	/// Chooses a unit only once the value reaches ten of it, and divides as integers, so the number
	/// is truncated: 12,345 becomes "12K", 9,999 stays "9999" and 25,000,000 becomes "25M".
	/// Negative values fall through to the plain string.
	/// </summary>
	public static string NumUnitConversion(long num)
	{
		if (num >= 10000000000000000) 
		{
			num /= 1000000000000000;
			return  num + "P";
		}
		if (num >= 10000000000000 && num < 10000000000000000) 
		{
			num /= 1000000000000;
			return  num + "T";
		}
		if (num >= 10000000000 && num < 10000000000000) 
		{
			num /= 1000000000;
			return num + "G";
		} 
		if (num >= 10000000 && num < 10000000000) 
		{
			num /= 1000000;
			return  num + "M";
		} 
		if (num >= 10000 && num < 10000000) 
		{
			num /= 1000;
			return  num + "K";
		} 
		else 
		{
			return num.ToString();
		}
	}

	/// <summary>
	/// Computes max = 10^digit and returns numbers below it unchanged. Otherwise it adds 9, 90, 900
	/// and so on to build the all-nines value with that many digits, then appends the fixed suffix.
	/// For digit 3 and number 1500 the result is "999" plus the suffix.
	/// </summary>
	public static string NumLimitCheckConversion(int digit, long number)
	{
		long max = 1;
		for (int i = 0; i < digit; i++)
		{
			max *= 10;
		}
		if (max > number)
		{
			return number.ToString();
		}
		else
		{
			long nine = 9;
			long sum = 0;
			for(int i = 0; i < digit; i++)
			{
				sum += nine;
				nine *= 10;

			}

			return sum.ToString()+"#00FFFF+#FFFFFF";
		}
	}

    /// <summary>
    /// A hero hitting an enemy takes the boss flag from the enemy's origin data and adds no flat
    /// bonus.
    /// </summary>
    public static int DamageCalc(HeroData attacker, EnemyData defender, bool skill = false)
    {
        return DamageCalc(attacker, defender, skill, defender.Origin.IsBoss, 0);
    }

	/// <summary>
	/// An enemy hitting a hero never takes the boss reductions, and adds its type's UniqueAtk to
	/// its attack.
	/// </summary>
	public static int DamageCalc(EnemyData attacker, HeroData defender, bool skill = false)
	{
		return DamageCalc(attacker, defender, skill, false, attacker.Origin.OriginType.UniqueAtk);
	}

    /// <summary>
    /// Result is (Attack + unique) × skill rate × random factor × element/weapon multiplier. The
    /// skill rate treats Power as a percent, so 150 gives 1.5. A shared element subtracts 0.5
    /// against a boss or 0.2 otherwise. A shared weapon type, checked only when both sides have a
    /// weapon, subtracts 0.35 or 0.15. Hitting the defender's Weak element adds 0.5. Example:
    /// attack 100 against a boss with the same element and weapon type gives 1 − 0.5 − 0.35 = 0.15,
    /// so about 15 to 16.5 before rounding.
    /// </summary>
    private static int DamageCalc(CharaData attacker, CharaData defender, bool skill, bool boss, int unique = 0)
    {
        float skill_rate = skill ? attacker.OriginBase.OriginSkill.Power * 0.01f : 1;
        float element_weak_rate = 1;
        if (boss)
        {
            if (attacker.OriginBase.Element == defender.OriginBase.Element)
            {
                element_weak_rate -= 0.5f;
            }
            if (attacker.Weapon != null && defender.Weapon != null && attacker.Weapon.Origin.Type == defender.Weapon.Origin.Type)
            {
                element_weak_rate -= 0.35f;
            }
        }
        else
        {
            if (attacker.OriginBase.Element == defender.OriginBase.Element)
            {
                element_weak_rate -= 0.2f;
            }
            if (attacker.Weapon != null && defender.Weapon != null && attacker.Weapon.Origin.Type == defender.Weapon.Origin.Type)
            {
                element_weak_rate -= 0.15f;
            }
        }
        if (attacker.OriginBase.Element == defender.OriginBase.Weak)
        {
            element_weak_rate += 0.5f;
        }
        int damage = attacker.Attack + unique;
        // Adding 0.9 to a value drawn from 0.1–0.2 gives a factor between 1.0 and 1.1.
        float rand = UnityEngine.Random.Range(0.1f, 0.2f) + 0.9f;

        return Round(damage * skill_rate * rand * element_weak_rate);
    }

  	/// <summary>
  	/// The normal heal is a quarter of Power by integer division, so Power 10 heals 2.
  	/// CalcHealSkill below heals the full Power.
  	/// </summary>
  	public static int CalcHeal(CharaData user)
    {
        return user.Power / 4;
    }

    public static int CalcHealSkill(CharaData user)
    {
        return user.Power;
    }

	public static int DropMoney(int floor)
	{
        // The floor number is squared, scaled by 0.1, raised by 9 and rounded up. Floor 10 gives
        // 19 and floor 15 gives ceil(31.5) = 32. The drop-rate scaling then truncates.
        int money = UnityEngine.Mathf.CeilToInt((float)floor * floor * 0.1f + 9);
		return (int)(money * CommonData.MoneyDropRate);
	}

	public static bool IsDrop(HeroData hero)
	{
		// The int overload excludes 100, so the roll is 0–99. With Find+Lv of 100 the chance is 10
		// + 10 = 20 before ItemDropRate, so rolls 0–19 succeed. The scaled value is capped at 55.
		float ran = UnityEngine.Random.Range(0, 100);
		float per = 10 + FindCalc(hero) * 0.1f;
		float re = per * CommonData.ItemDropRate;
		if( re > 55.0f )
		{
			re = 55.0f;
		}
		return re > ran;
	}

	public static bool IsSkillCrestDrop(HeroData hero)
	{
		// Same scheme as IsDrop, with a base of 5, the skill-crest rate and a cap of 60.
		float ran = UnityEngine.Random.Range(0, 100);
		float per = 5 + FindCalc(hero) * 0.1f;
		float re = per * CommonData.FindSkillCrestRate;
		if( re > 60.0f )
		{
			re = 60.0f;
		}
		return re > ran;
	}
    public static bool IsOwlAppear()
    {
        // The roll is 0–99 and >= lets 0 through 17 succeed, which is 18 of the 100 values.
        int per = UnityEngine.Random.Range(0, 100);
        int cond = 17;
        return cond >= per;
    }

    public static int FindCalc(HeroData hero)
	{
		return FindCalc(hero.Origin.Find, hero.Lv);
	}

    public static int AttackCalc(int atk_base, int weapon_power, int weapon_lv, float rate)
    {
        // Example: base 100, weapon power 50 and weapon level 10 give 10 × (1 + 0.06 × 10) + 10 =
        // 26, before rate and rounding.
        float ans = atk_base * 0.1f * (1 + (0.05f + weapon_power * 0.0002f) * weapon_lv) + weapon_power * 0.2f;
        ans *= rate;
        return Round(ans);
    }

    public static int PowerCalc(int attack, int hp_max)
    {
        // Attack plus a fifth of max HP, rounded.
        return Round(attack + hp_max * 0.2f);
    }

    public static int WeaponPowerCalc(WeaponData weapon)
    {
        float rate = 1.1f;
        // The loop makes rate 1.1^(Rank+1). Rank 0, Lv 10 and Power 20 give 20 + 11 = 31.
        for (int i = 0; i < weapon.Origin.Rank; ++i) { rate *= 1.1f; }
        return Round(weapon.Origin.Power + weapon.Lv * rate);
    }

    public static int HpCalc(CharaData chara)
	{
		return HpCalc(chara.OriginBase.HpBase, chara.Lv);
    }

    public static int HpCalc(int hp_base, int lv)
    {
        // hp_base 100 at level 10 gives 50 × (1 + 0.11 × 10) = 105.
        return Round(hp_base * 0.5f * (1 + (0.09f + hp_base * 0.0002f) * lv));
    }

    public static int FindCalc(int find, int lv)
	{
		return find + lv;
	}

    public static long RoundLong(float v)
    {
        // Adding 0.5 and then casting truncates toward zero, so 2.5 becomes 3 and 2.4 becomes 2.
        return (long)(v + 0.5f);
    }

    public static int Round(float v)
    {
        return (int)(v + 0.5f);
    }

    public static long GetShopMoneyADS()
	{
		// The price grows with the square of the floor, divided by ShopADSFactorSub and raised by
		// ShopADSFactorAdd. The rounded result is multiplied by 100 and capped at 100,000,000.
		long pay_ads = RoundLong(CommonData.Floor * CommonData.Floor / OriginInitial.GetLong("ShopADSFactorSub") + OriginInitial.GetLong("ShopADSFactorAdd")) * 100;
		if (pay_ads >= 100000000)
		{
			pay_ads = 100000000;
		}

		return pay_ads;
	}

	public static long GetShopMoney()
	{
		
		var base_value = OriginInitial.GetLong("PayMoneyCalcBase");
		// Dividing by 10.0 and multiplying back by 10 before the long cast gives back the floor
		// number up to float rounding, so the value is PayMoneyCalcBase × floor.
		var floor = CommonData.Floor/10.0f;

		var value = base_value * (long)(10 * floor);

		return value;
	}

	public static long WeaponLvUpCost(WeaponData data, int up_lv)
	{
		float a = data.Lv;
		float b = a + up_lv;
		// n(n+1)(2n+1) is six times the sum of squares up to n, so the difference covers levels
		// a+1 through b. Each gained level adds 9 more. From Lv 1 up by 1: 30 − 6 + 9 = 33, then
		// the cost rate truncates.
		long value = GameCalc.RoundLong((b*(b+1)*(2*b+1)-a*(a+1)*(2*a+1))+(9*(b-a)));
        value = (long)(value * CommonData.PowUpCostRate);
		return value;
	}

	public static long HeroLvUpCost(HeroData hero, int up_lv)
	{
		float a = hero.Lv;
		float b = a + up_lv;
		// Uses the same square-sum difference times 1/18, which is a third of the sum of squares,
		// plus 9 per level. From Lv 1 up by 1: 24/18 + 9 ≈ 10.33, which rounds to 10.
		long value = GameCalc.RoundLong(((b*(b+1)*(2*b+1)-a*(a+1)*(2*a+1))*0.055555556f)+(9*(b-a)));
        value = (long)(value * CommonData.PowUpCostRate);
		return value;
	}

	public static int EscapeFloorCalc(HeroData data)
	{
		return data.Origin.Rank + 1;
	}

    public static int DeadFloorCalc(HeroData data)
    {
        return data.Origin.Rank + 1;
    }

    /// <summary>
    /// Rank 0 is the best: 650 and above gives 0, 400–649 gives 1, 250–399 gives 2, and anything
    /// lower gives 3.
    /// </summary>
    public static int PowerRank(int value)
    {
        if (value >= 650)
        {
            return 0;
        }
        else if(value >= 400)
        {
            return 1;
        }
        else if (value >= 250)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// Same banding as PowerRank, with thresholds 500, 300 and 150.
    /// </summary>
    public static int FindRank(int value)
    {
        if (value >= 500)
        {
            return 0;
        }
        else if(value >= 300)
        {
            return 1;
        }
        else if (value >= 150)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
    
	public static int GetEscapeBonus(int count)
	{
	    // The result truncates, so 3 escapes give 50.
	    return (int)(count * 16.666668f);
	}

	public static int GetSkillBonus(int count)
	{
		// The result truncates, so counts below 50 give 0.
		return (int)(count * 0.02f);
	}

	public static int GetReturn1fBonus()
	{
        int kill = CommonData.Kill;
		// Converts seconds to 15-minute blocks and gives 2 points per block, truncated.
		int playtime = (int)(SaveData.PlaySec * (1/60f) * (1/15f) * 2f);
		int escape = GetEscapeBonus(CommonData.Escape);
		int skill = GetSkillBonus(CommonData.UseSkill);
        // The summed points plus 100 become a percent multiplier. For example, 50 kills alone give
        // 1.5.
        float bonus = (kill + playtime + escape + skill + 100) * 0.01f;

        // Each shop rate adds its excess over 1, so 1.1 and 1.2 combine to a factor of 1.3.
        float rate = CommonData.ContinueBonusRate - 1;
        rate += CommonData.PopularBonusRate - 1;
        bonus *= (1 + rate);

        int data = FloorData.GetData(CommonData.Floor).ReturnBonus;
        // The floor's ReturnBonus is scaled and rounded up. ReturnBonus 20 with a bonus of 1.5
        // gives 30.
        return (int)(System.Math.Ceiling(data * bonus));
    }

    public static int GetHeroPopular(HeroData hero)
    {
        // Integer math: RevPoint 200 at Lv 3 gives 6. The floor of (Rank+1) × 10 then lifts it to
        // 10 for rank 0, before PopularBonusRate truncates.
        int val = hero.Origin.RevPoint * hero.Lv / 100;
        int limit = (hero.Origin.Rank + 1) * 10;
        if (val < limit)
        {
            val = limit;
        }

        val = (int)(val * CommonData.PopularBonusRate);
        return val;
    }

    public static float CalcPopularBonusRate(ShopData shop)
    {
        // Count times the option value is a percent added to 100, so count 3 with option 5 gives
        // 1.15. CalContinueBonusRate uses the same formula.
        return (shop.Count * shop.Origin.Opt1AInt + 100) * 0.01f;
    }

    public static float CalContinueBonusRate(ShopData shop)
    {
        return (shop.Count * shop.Origin.Opt1AInt + 100) * 0.01f;
    }
}

public class GameManager
{
	public static void LoadScene(string name)
	{
		// The loader system is told about the scene change before the new scene load is requested.
		Loader.System.ChangeScene();
		Garrimex.SceneManager.LoadScene(name);
	}

	/// <summary>
	/// Called from UserEntry.Init. It creates the loader layer at order 99 without camera clearing,
	/// and OnDestroy deletes it.
	/// </summary>
	public static void Init()
	{
		Screen.fullScreen = true;
		Input.multiTouchEnabled = true; 
		Garrimex.Graphic.CreateLayer(Garrimex.Layer.LOADER, 99, CameraClearFlags.Nothing, true);
	}

	public static void OnDestroy()
	{
		Garrimex.Graphic.DeleteLayer(Garrimex.Layer.LOADER);	
	}
}
