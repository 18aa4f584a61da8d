/*
 * Stores party slots, the out-game tab, play time, three achievement counters, and the sound and
 * language options in PlayerPrefs, and loads and saves SortData and AutoSellSetting alongside
 * them. The loaded achievement counters are also copied into CommonData. Save flushes everything
 * to disk with PlayerPrefs.Save, and the option methods store the bgm and se settings as 1 for on.
 */
using System;
using Garrimex;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// セーブデータ管理
/// </summary>
public static class SaveData
{
	// パーティ
	public static int[] PartyId = new int[Config.PLAYER_MAX];
	// ゲームタブ
	public static int OutGameTab;
	// プレイ時間
	public static float PlaySec;
	// ラベル
	private const string RES_VERSION = "ResourceVersion";
	private const string PARTYID = "Player";
	private const string GAMETAB = "OutGameTab";
	private const string PLAYTIME = "PlaySec";
	private const string BGMVOLUME = "BGM_Flag";
	private const string SEVOLUME = "SE_Flag";
	private const string LANGUAGE = "Language";
	private const string KILLNUM = "Kill_Num";
	private const string ESCAPENUM  = "Escape_Num";
	private const string SKILLNUM = "Skill_Num";
	public static string TUTORIAL = "Tutorial";
	public static int KillNum;
	public static int EscapeNum;
	public static int SkillNum;

	/// <summary>The language saved with the options, or empty while none are saved.</summary>
	public static string SavedLanguage { get { return PlayerPrefs.GetString(LANGUAGE); } }

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
		// SortData.Init must come first, because LoadOption calls SortData.Load, which writes into
		// the table that Init creates.
		SortData.Init();
		AutoSellSetting.GetInstance().Load();

		Load();
		LoadOption();
	}

	/// <summary>
	/// 解放
	/// </summary>
	public static void OnDestroy()
	{
		SortData.OnDestroy();
		AutoSellSetting.GetInstance().OnDestroy();
	}

	/// <summary>
	/// ロード
	/// </summary>
	public static void Load()
	{
		// パーティID
		for (int i = 0; i < PartyId.Length; ++i) { PartyId[i] = PlayerPrefs.GetInt(PARTYID + i); }
		// ゲームタブ
		OutGameTab = PlayerPrefs.GetInt(GAMETAB, 0);
		// プレイ時間
		PlaySec = PlayerPrefs.GetFloat(PLAYTIME, 0.0f);

		//実績
		int num = PlayerPrefs.GetInt(KILLNUM,0);
		// Each counter is held both here and in CommonData, so SaveData's copy holds the value
		// from the last load or save.
		KillNum = num;
		CommonData.Kill = num;
		num = PlayerPrefs.GetInt(ESCAPENUM,0);
		EscapeNum = num;
		CommonData.Escape = num;
		num = PlayerPrefs.GetInt(SKILLNUM,0);
		SkillNum = num;
		CommonData.UseSkill = num;
	}

	/// <summary>
	/// オプションロード
	/// </summary>
	public static void LoadOption()
	{
		// オプション
		int bgm = PlayerPrefs.GetInt(BGMVOLUME, 1);
		// Missing sound keys default to 1, so a first run starts with sound on.
		int se = PlayerPrefs.GetInt(SEVOLUME, 1);
		string lang = PlayerPrefs.GetString(LANGUAGE);
		// When no language is saved, the system language's enum name is used, and SetLanguage
		// parses it back.
		if (string.IsNullOrEmpty(lang)) { lang = Application.systemLanguage.ToString(); }

		// Only a stored value of exactly 1 turns sound on; any other value selects the off volume.
		Bgm.Volume = (bgm == 1) ? Define.BGM_VOLUME : Define.BGM_OFF;
		Se.Volume = (se == 1) ? Define.SE_VOLUME : Define.SE_OFF;
		CommonData.SetLanguage(lang);

		SortData.Load();
		AutoSellSetting.GetInstance().Load();
	}

	/// <summary>
	/// セーブ
	/// </summary>
	/// <param name="save"></param>
	public static void Save(bool save = true)
	{
		// パーティID
		for (int i = 0; i < PartyId.Length; ++i) { PlayerPrefs.SetInt(PARTYID + i, PartyId[i]); }
		// ゲームタブ
		PlayerPrefs.SetInt(GAMETAB, OutGameTab);
		// プレイ時間
		PlayerPrefs.SetFloat(PLAYTIME, PlaySec);

		// With save set to false, the stored counters and these fields are left as they were, but
		// everything else is still written.
		if(save) {
			KillNum = CommonData.Kill;
			PlayerPrefs.SetInt(KILLNUM,KillNum);
			EscapeNum =	CommonData.Escape;
			PlayerPrefs.SetInt(ESCAPENUM, EscapeNum);
			SkillNum = CommonData.UseSkill;
			PlayerPrefs.SetInt(SKILLNUM, SkillNum);
		}

		SortData.Save();
		AutoSellSetting.GetInstance().Save();

		// This one flush covers every SetInt and SetFloat call above, including those made by
		// SortData and AutoSellSetting.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// オプションセーブ
	/// </summary>
	public static void SaveOption(int bgm, int se, string lang, bool update)
	{
		// オプション
		PlayerPrefs.SetInt(BGMVOLUME, bgm);
		PlayerPrefs.SetInt(SEVOLUME, se);
		PlayerPrefs.SetString(LANGUAGE, lang);

		if (update)
		{
			Garrimex.Bgm.Volume = (bgm == 1) ? Define.BGM_VOLUME : Define.BGM_OFF;
			Garrimex.Se.Volume = (se == 1) ? Define.SE_VOLUME : Define.SE_OFF;
			CommonData.SetLanguage(lang);
		}
		
		PlayerPrefs.Save();
	}

	public static void SaveTutorial(Popup.TutorialWindow.Type type)
	{
		// The key is "Tutorial" followed by the enum value's name; this method does not call
		// PlayerPrefs.Save itself.
		PlayerPrefs.SetInt(TUTORIAL + type, 1);
	}

	public static void SaveOption()
	{
		int bgm = 0;
		int se = 0;
		string lang = CommonData.Language.ToString();

		// Any volume above 0 is saved as on.
		if (Bgm.Volume > 0.0f) { bgm = 1; }
		if (Se.Volume > 0.0f) { se = 1; }

		// update is false because the values being saved are already the ones in effect.
		SaveOption(bgm, se, lang, false);
	}

	/// <summary>
	/// パーティ初期化
	/// </summary>
	public static void InitParty()
	{
		for (int i = 0; i < PartyId.Length; ++i)
		{
			// Only keys that already exist are overwritten with 0, so slots that were never saved
			// get no key; nothing is flushed here.
			if (PlayerPrefs.HasKey(PARTYID + i)) { PlayerPrefs.SetInt(PARTYID + i, 0); }
			PartyId[i] = 0;
		}
	}
}
