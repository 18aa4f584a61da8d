namespace mygame
{
	public static class Script
	{
		/// <summary>
		/// What the status window compares: the weapon about to be held, and a hero before and after
		/// a change.
		/// </summary>
		public static class Data
		{
			public static OriginWeapon Weapon;
			public static HeroData Unit;
			public static HeroData PrevUnit;
		}
	}
}
