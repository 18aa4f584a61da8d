/*
 * Holds one on/off auto-sell flag per rank, from 0 to RANK_MAX-1, in a single shared instance that
 * is created on first use. The flags are stored in PlayerPrefs under the keys "AutoSell0" to
 * "AutoSell4". Ranks at or above RANK_MAX always read as off and cannot be set.
 */
using UnityEngine;

public class AutoSellSetting {

	private static AutoSellSetting instance_ = null;

	public const int RANK_MAX = 5;
	private const string AUTOSELL = "AutoSell";
	
	private bool [] is_sell_;

	public AutoSellSetting()
	{
		is_sell_ = new bool [RANK_MAX];
		for(int i=0; i<RANK_MAX; i++) {
			is_sell_[i] = false;
		}
	}

	public static AutoSellSetting GetInstance() {
		if(instance_ == null) 
			instance_ = new AutoSellSetting();
		return instance_;
	}

	public void OnDestroy()
	{
		is_sell_ = null;
	}

	/// <summary>
	/// ロード
	/// </summary>
	public void Load()
	{
		for(int i=0; i<RANK_MAX; i++)
		{
			// A missing key reads as 0, so a rank that was never saved loads as off; any stored
			// value above 0 counts as on.
			is_sell_[i] = PlayerPrefs.GetInt(AUTOSELL+i,0) > 0;
		}
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public void Save()
	{
		for(int i=0; i<RANK_MAX; i++)
		{
			PlayerPrefs.SetInt(AUTOSELL+i,is_sell_[i]?1:0);
		}

	}

	public bool IsAutoSell(int rank) {

		if(rank >= RANK_MAX) return false;
		return is_sell_[rank];
	}
	public void SetAutoSell(int rank,bool on)
	{
		if(rank >= RANK_MAX) return;
		is_sell_[rank] = on;
	}
}
