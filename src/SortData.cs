//
// ソートデータ
//
public class SortData
{
	//! タブ判別
	public enum LABEL
	{
		BRAVE = 0,	// 勇者	
		ITEM,		// アイテム
		MAX,
	};

	//
	// 項目
	//
	public enum ITEM
	{
		TYPE = 0,	// 表示タイプ：共通
		ORDER,		// 並び順：
		ALL,		// 全て表示：共通
		MAX,
	};

	//
	// ソート値メンバー
	//
	private static int [][] sort_value_ = null;

	/// <summary>
	/// ソート値取得
	/// </summary>
	/// <returns></returns>
	public static int GetValue(LABEL label, ITEM item)
	{
		// For a label below BRAVE or above MAX, or an item below TYPE or above MAX, GetValue
		// returns 0 without touching the table. The table must already exist, so Init must have
		// run.
		if (label < LABEL.BRAVE || label > LABEL.MAX || item < ITEM.TYPE || item > ITEM.MAX)
		{
			return 0;
		}
		return sort_value_[(int)label][(int)item];
	}

	/// <summary>
	/// ソート値設定
	/// </summary>
	public static void SetValue(LABEL label, ITEM item, int value)
	{
		if (label < LABEL.BRAVE || label > LABEL.MAX || item < ITEM.TYPE || item > ITEM.MAX)
		{
			return;
		}
		sort_value_[(int)label][(int)item] = value;
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	public static void Init()
	{
		// The table has LABEL.MAX rows of ITEM.MAX ints (2 by 3), and every value starts at 0.
		sort_value_ = new int[(int)LABEL.MAX][];	// 2種 = 勇者|アイテム
		for(int i=0; i<(int)LABEL.MAX; i++) {	// 項目数
			sort_value_[i] = new int[(int)ITEM.MAX];
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public static void OnDestroy()
	{
		for(int i=0; i<(int)LABEL.MAX; i++) {
			sort_value_[i] = null;
		}
		// After OnDestroy, Init must run again before any get, set, load or save.
		sort_value_ = null;
	}

	/// <summary>
	/// ロード
	/// </summary>
	public static void Load()
	{
		for (LABEL label = LABEL.BRAVE; label < LABEL.MAX; ++label)
		{
			for (ITEM item = ITEM.TYPE; item < ITEM.MAX; ++item)
			{
				// Keys are the two enum names joined by a dash, for example "BRAVE-ORDER"; a
				// missing key loads as 0.
				sort_value_[(int)label][(int)item] = UnityEngine.PlayerPrefs.GetInt(label + "-" + item, 0);
			}
		}
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public static void Save()
	{
		for (LABEL label = LABEL.BRAVE; label < LABEL.MAX; ++label)
		{
			for (ITEM item = ITEM.TYPE; item < ITEM.MAX; ++item)
			{
				UnityEngine.PlayerPrefs.SetInt(label + "-" + item, sort_value_[(int)label][(int)item]);
			}
		}
	}
}
