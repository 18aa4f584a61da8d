/// <summary>
/// Which hero holds which weapon.
/// </summary>
public static class EquipData
{
	/// <summary>The weapon goes to the hero; a hero id of 0 or less takes it off.</summary>
	public static void UpdateEquip(int equip_hero_id, int server_id)
	{
		WeaponData weapon = WeaponData.GetData(server_id);
		if (weapon == null) { return; }
		if (weapon.Hero != null && weapon.Hero.Weapon == weapon) { weapon.Hero.SetWeapon(null); }
		HeroData hero = equip_hero_id > 0 ? HeroData.GetData(equip_hero_id) : null;
		weapon.Hero = hero;
		if (hero != null)
		{
			if (hero.Weapon != null && hero.Weapon != weapon) { hero.Weapon.Hero = null; }
			hero.SetWeapon(weapon);
		}
	}

	/// <summary>Every weapon whose holder the server changed.</summary>
	public static void UpdateEquip(Web.ApiWeaponEquip.ResultData result)
	{
		if (result == null || result.weapons == null) { return; }
		foreach (var w in result.weapons) { UpdateEquip(w.equip_hero_id, w.server_id); }
	}
}
