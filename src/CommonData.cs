/*
 * Keeps the player's global state in static fields: level, money, three coin balances, floor,
 * capacity limits, achievement counters and gameplay rate multipliers. Each numeric value sits in
 * a Security wrapper and is reached only through its property, so callers see plain ints, longs,
 * uints and floats. The Money setter clamps values to between 0 and the MoneyMax value from
 * OriginInitial, and SmileCoin is the sum of the free, paid and ad balances. Init restores every
 * default, and SetLanguage switches the language and notifies the language systems.
 */
using Garrimex;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 共通データクラス
/// </summary>
public class CommonData
{
	//
	// パブリック
	// 
	// プレイヤー
	public static string Name = string.Empty;					//! 名前
	/// <summary>
	/// Language has a private setter, so after Init it changes only through SetLanguage, which also
	/// triggers the language refresh.
	/// </summary>
	public static SystemLanguage Language { get; private set; }	//! 言語

	// ステータス
	private static SecurityInt lv_ = new SecurityInt(0);
	/// <summary>
	/// money_ is written only by the Money property, which applies the MoneyMax clamp, and by Init,
	/// which writes 0 straight to the wrapper.
	/// </summary>
	private static SecurityLong money_ = new SecurityLong(0);
	/// <summary>
	/// The three coin balances are kept apart by source and are only ever combined in SmileCoin.
	/// </summary>
	private static SecurityUint sx_coin_free_ = new SecurityUint(0);
	private static SecurityUint sx_coin_pay_ = new SecurityUint(0);
	private static SecurityUint sx_coin_ads_ = new SecurityUint(0);
	private static SecurityLong popular_ = new SecurityLong(0);
	private static SecurityInt floor_ = new SecurityInt(0);
	private static SecurityInt skill_crest_ = new SecurityInt(0);
	private static SecurityInt max_skill_crest_ = new SecurityInt(0);
	/// <summary>
	/// HeroMax, ItemMax and WeaponMax are 0 after Init until something assigns them.
	/// </summary>
	private static SecurityInt hero_max_ = new SecurityInt(0);
	private static SecurityInt item_max_ = new SecurityInt(0);
	private static SecurityInt weapon_max_ = new SecurityInt(0);

	// 実績用データ
	private static SecurityInt kill_ = new SecurityInt(0);
	/// <summary>
	/// Kill, Escape and UseSkill are loaded from and saved to PlayerPrefs by SaveData through these
	/// properties.
	/// </summary>
	private static SecurityInt escape_ = new SecurityInt(0);
	private static SecurityInt use_skill_ = new SecurityInt(0);

	// 倍率
	private static SecurityFloat[] pow_up_rate_ = new SecurityFloat[9];
	private static SecurityFloat find_skill_crest_rate_ = new SecurityFloat(1.0f);
	private static SecurityFloat pow_up_cost_rate_ = new SecurityFloat(1.0f);
	private static SecurityFloat game_speed_rate_ = new SecurityFloat(1.0f);
	/// <summary>
	/// Unlike the other multipliers, quest_complete_rate_ and skip_1frate_ start at 0.0 and are
	/// reset to 0.0 rather than 1.0.
	/// </summary>
	private static SecurityFloat quest_complete_rate_ = new SecurityFloat(0.0f);
	private static SecurityFloat skip_1frate_ = new SecurityFloat(0.0f);
	private static SecurityFloat item_drop_rate_ = new SecurityFloat(1.0f);
	private static SecurityFloat money_drop_rate_ = new SecurityFloat(1.0f);

	// 実績
	private static SecurityInt kill_skeleton_day_ = new SecurityInt(0);
	/// <summary>
	/// The daily and all-time achievement counters come in pairs and are zeroed together by Init.
	/// </summary>
	private static SecurityInt kill_skeleton_all_ = new SecurityInt(0);
	private static SecurityInt kill_goblin_day_ = new SecurityInt(0);
	private static SecurityInt kill_goblin_all_ = new SecurityInt(0);
	private static SecurityInt escape_day_ = new SecurityInt(0);
	private static SecurityInt escape_all_ = new SecurityInt(0);
	private static SecurityInt use_skill_day_ = new SecurityInt(0);
	private static SecurityInt use_skill_all_ = new SecurityInt(0);
	private static SecurityInt weapon_sell_day_ = new SecurityInt(0);
	private static SecurityInt weapon_sell_all_ = new SecurityInt(0);
	private static SecurityInt hero_lv_up_day_ = new SecurityInt(0);
	private static SecurityInt hero_lv_up_all_ = new SecurityInt(0);

	// 一時ブースト
	private static SecurityFloat continue_bonus_rate_ = new SecurityFloat(1.0f);
	private static SecurityFloat popular_bonus_rate_ = new SecurityFloat(1.0f);
	private static SecurityFloat shop_game_speed_rate_ = new SecurityFloat(1.0f);

	/// <summary>レベル</summary>
	public static int Lv { get { return lv_.Value; } set { lv_.Value = value; } }
	/// <summary>コイン</summary>
	public static long Money { get { return money_.Value; } set { money_.Value = Util.Number.LimitLong(value, 0, OriginInitial.GetLong("MoneyMax")); } }
	/// <summary>スマイルコイン(無課金用)</summary>
	public static uint SmileCoinFree {  get { return sx_coin_free_.Value; } set { sx_coin_free_.Value = value; } }
	/// <summary>スマイルコイン(有料)</summary>
	public static uint SmileCoinPay {  get { return sx_coin_pay_.Value; } set { sx_coin_pay_.Value = value; } }
	/// <summary>スマイルコイン(広告用)</summary>
	public static uint SmileCoinAds {  get { return sx_coin_ads_.Value; } set { sx_coin_ads_.Value = value; } }
	// スマイルコイン
	public static uint SmileCoin { get { return SmileCoinFree + SmileCoinPay + SmileCoinAds; } } 
	//ポッピュラー
	public static long Popular { get { return popular_.Value; } set { popular_.Value = value; } }
	/// <summary>位置</summary>
	public static int Floor { get { return floor_.Value; } set { floor_.Value = value; } }
	/// <summary>スキル団数</summary>
	public static int SkillCrest { get { return skill_crest_.Value; } set { skill_crest_.Value = value; } }
	/// <summary>スキル団じ上限</summary>
	public static int MaxSkillCrest { get { return max_skill_crest_.Value; } set { max_skill_crest_.Value = value; } }
	/// <summary>勇者上限</summary>
	public static int HeroMax { get { return hero_max_.Value; } set { hero_max_.Value = value; } }
	/// <summary>アイテム上限</summary>
	public static int ItemMax { get { return item_max_.Value; } set { item_max_.Value = value; } }
	/// <summary>武器上限</summary>
	public static int WeaponMax { get { return weapon_max_.Value; } set { weapon_max_.Value = value; } }
	// 設定
	public static bool BgmSetting = true;		//! BGM設定
	/// <summary>
	/// BgmSetting, SeSetting and DeadCount are plain fields without a wrapper; Init resets them to
	/// on, on and 0.
	/// </summary>
	public static bool SeSetting = true;		//! SE設定
	public static int DeadCount = 0;			//! 死亡回数

	/// <summary>倒した敵数</summary>
	public static int Kill { get { return kill_.Value; } set { kill_.Value = value; }}
	/// <summary>逃げた数</summary>
	public static int Escape { get { return escape_.Value; } set { escape_.Value = value; }}
	/// <summary>おぼえたスキル数</summary>
	public static int UseSkill { get { return use_skill_.Value; } set { use_skill_.Value = value; } }

	/// <summary>探索でのスキルの団をゲットする確率</summary>
	public static float FindSkillCrestRate { get { return find_skill_crest_rate_.Value; } set { find_skill_crest_rate_.Value = value; } }
	/// <summary>パワーアップに必要な材料アイテム率</summary>
	public static float PowUpCostRate { get { return pow_up_cost_rate_.Value; } set { pow_up_cost_rate_.Value = value; } }
	/// <summary>ゲームスピード率</summary>
	public static float GameSpeedRate { get { return game_speed_rate_.Value; } set { game_speed_rate_.Value = value; } }
	/// <summary>クエスト敵討伐数減少</summary>
	public static float QuestCompleteRate { get { return quest_complete_rate_.Value; } set { quest_complete_rate_.Value = value; } }
	/// <summary>1F あたりの経過時間</summary>
	public static float Skip1FRate { get { return skip_1frate_.Value; } set { skip_1frate_.Value = value; } }
	/// <summary>アイテムドロップ率</summary>
	public static float ItemDropRate { get { return item_drop_rate_.Value; } set { item_drop_rate_.Value = value; } }
	/// <summary>コインドロップ率</summary>
	public static float MoneyDropRate { get { return money_drop_rate_.Value; } set { money_drop_rate_.Value = value; } }
	/// <summary>強化で獲得できるパワーアップポイント</summary>
	public static float GetPowUpRate(ID.JOB_TYPE type) { return pow_up_rate_[(int)type].Value; }
	/// <summary>
	/// GetPowUpRate and SetPowUpRate do no range check, so a job type whose integer value is
	/// outside 0 to 8 throws IndexOutOfRangeException.
	/// </summary>
	public static void SetPowUpRate(ID.JOB_TYPE type, float value) { pow_up_rate_[(int)type].Value = value; }
	/// <summary>コンテニュー報酬上昇率</summary>
	public static float ContinueBonusRate { get { return continue_bonus_rate_.Value; } set { continue_bonus_rate_.Value = value; } }
	/// <summary>ポッピュラーボーナス係数</summary>
	public static float PopularBonusRate { get { return popular_bonus_rate_.Value; } set { popular_bonus_rate_.Value = value; } }
	/// <summary>ショップゲームスピード率</summary>
	public static float ShopGameSpeedRate { get { return shop_game_speed_rate_.Value; } set { shop_game_speed_rate_.Value = value; } }

	// スマイルコインを更新
	public static void UpdateSmileCoin(Web.Api.ResultSxCoinData sx_coin)
	{
		// The server result replaces all three balances rather than adding to them, so afterwards
		// SmileCoin is exactly the sum the server reported.
		SmileCoinPay = sx_coin.pay;
		SmileCoinAds = sx_coin.ads;
		SmileCoinFree = sx_coin.free;
	}

	/// <summary>
	/// 言語を変更
	/// </summary>
	/// <param name="lang"></param>
	public static bool SetLanguage(string lang)
	{
		// The comparison below uses the parsed SystemLanguage, not the raw string.
		SystemLanguage new_lang = Util.Language.StringToSystemLanguage(lang);
		// Only a real change updates Language, notifies LanguageManager and FBase, and returns
		// true. Because Init already sets Language to the system language, calling SetLanguage
		// with that same language right after Init returns false and skips both notifications.
		if (Language != new_lang)
		{
			Language = new_lang;
			LanguageManager.ChangeLanguage();
			FBase.Language();
			return true;
		}
		return false;
	}

	//
	// イニシャライズ
	//
	public static void Init()
	{
		// Init restores the option flags, DeadCount and every wrapped value, but leaves Name
		// unchanged.
		BgmSetting = true;
		SeSetting = true;
		DeadCount = 0;

		// 言語
		Language = Application.systemLanguage;

		// パラメータ
		lv_.Value = 0;
		// Values are written straight to the wrappers, so the Money setter's clamp does not run
		// here.
		money_.Value = 0;
		sx_coin_free_.Value = 0;
		sx_coin_pay_.Value = 0;
		sx_coin_ads_.Value = 0;
		popular_.Value = 0;
		floor_.Value = 0;
		skill_crest_.Value = 0;
		max_skill_crest_.Value = 0;
		hero_max_.Value = 0;
		item_max_.Value = 0;
		weapon_max_.Value = 0;
		kill_.Value = 0;
		escape_.Value = 0;
		use_skill_.Value = 0;
		// Every per-job power-up multiplier goes back to the neutral 1.0.
		for (int i = 0; i < pow_up_rate_.Length; ++i) { pow_up_rate_[i].Value = 1.0f; }
		find_skill_crest_rate_.Value = 1.0f;
		pow_up_cost_rate_.Value = 1.0f;
		game_speed_rate_.Value = 1.0f;
		quest_complete_rate_.Value = 0.0f;
		skip_1frate_.Value = 0.0f;
		item_drop_rate_.Value = 1.0f;
		money_drop_rate_.Value = 1.0f;

		// 実績
		kill_skeleton_day_.Value = 0;
		kill_skeleton_all_.Value = 0;
		kill_goblin_day_.Value = 0;
		kill_goblin_all_.Value = 0;
		escape_day_.Value = 0;
		escape_all_.Value = 0;
		use_skill_day_.Value = 0;
		use_skill_all_.Value = 0;
		weapon_sell_day_.Value = 0;
		weapon_sell_all_.Value = 0;
		hero_lv_up_day_.Value = 0;
		hero_lv_up_all_.Value = 0;

		// 一時ブースト
		continue_bonus_rate_.Value = 1.0f;
		popular_bonus_rate_.Value = 1.0f;
		shop_game_speed_rate_.Value = 1.0f;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public static void OnDestroy()
	{
	}
}
