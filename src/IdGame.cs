/// <summary>
/// Game ids. Tables hold their numeric values, so each order follows its table's rows.
/// </summary>
public static class ID
{
	/// <summary>
	/// NONE comes after the six arm types, so its value is 6.
	/// </summary>
	public enum ARM_TYPE { SW, AX, SP, HM, BW, RD, NONE }
	public enum JOB_TYPE { WARRIOR, PRIEST, PRIEST_RARE }
	public enum ENEMY_TYPE { SKELETON, GOBLIN, LICH, DRAGON, GOLEM }
	public enum BOX_TYPE { BOX_A, BOX_B, BOX_C }
	/// <summary>
	/// LENGTH is last, so its value, 10, is the count of motions before it.
	/// </summary>
	public enum MOTION { IDLE, WALK, ATTACK_01, ATTACK_02, CHANGE, DEAD, FAN, BOX_A, BOX_B, BOX_C, LENGTH }
	public enum SKILL_TYPE { ATTACK, HEAL }
	public enum SKILL_EFFECT_INFO { NONE, ST_ED, FRONT_BACK }
	public enum SKILL_EFFECT_SCOPE { ALL }
	/// <summary>
	/// QTYP_0100 is set to 100 on purpose, while the four before it take 0 to 3 in their order
	/// here.
	/// </summary>
	public enum QUEST_TYPE { QTYP_0001, QTYP_0002, QTYP_0003, QTYP_0004, QTYP_0100 = 100 }
	public enum SHOP_MODE { SPM_HERO_A, SPM_HERO_B, SPM_WEAPON_A, SPM_WEAPON_B, SPM_COIN_A, SPM_COIN_B, SPM_POPULARUY, SPM_REBOOT, SPM_MONEY_DROP, SPM_ITEM_DROP, SPM_SKILL_CREST, SPM_POW_UP_COST }
	public enum COST_TYPE { MONEY, SXCOIN, SXCOIN_PAY, AD, CASH }
}
