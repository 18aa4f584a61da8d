/*
 * Loads initial values for new registrations, each tagged by a type string that decides whether
 * the value is kept as a number or as text. GetLong and GetString fetch one or the other by id or
 * label. Whichever member a row's type did not fill stays 0 or null.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// 初期データクラス
/// </summary>
public class OriginInitial
{
	// 新規登録時の初期データ
	public string InitValueStr;
	private SecurityLong init_value_long_ = new SecurityLong(0);
	public long InitValueLong{
		get { return init_value_long_.Value; }
		private set { init_value_long_.Value = value; }
	}
	
	// 初期データリスト
	private static OriginInitial[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;
	
	// プロパティ
	public string Label { get; private set; }

	/// <summary>
	/// 初期データ取得
	/// </summary>
	public static long GetLong(int id) {
		// These dereference GetData's result directly, so an unknown label throws
		// NullReferenceException and an out-of-range id throws IndexOutOfRangeException.
		return GetData(id).InitValueLong;
	}
	public static string GetString(int id) {
		return GetData(id).InitValueStr;
	}
	public static long GetLong(string label) {
		return GetData(label).InitValueLong;
	}
	public static string GetString(string label) {
		return GetData(label).InitValueStr;
	}
	
	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginInitial GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginInitial GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}

	/// <summary>
	/// 初期データ総数
	/// </summary>
	public static int Count {
		get { return list_.Length; }
	}
	/// <summary>
	/// ラベルからID取得
	/// </summary>
	public static int GetId(string label) {
		if (!dic_.ContainsKey(label)) {
			return -1;
		}
		return dic_[label];
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATINITIALDATALIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;
		
		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginInitial[max];
		dic_ = new Dictionary<string, int>();
		
		string type;
		string value;
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginInitial data = new OriginInitial();
			data.Label          = reader.GetString();

			type = reader.GetString();
			value  = reader.GetString();
			// An INT value goes through int.Parse and is widened to long, so "3000000000" tagged
			// INT throws OverflowException while the same text tagged LONG parses. Any other tag
			// keeps the raw string.
			if ("INT" == type) {
				data.InitValueLong  = int.Parse(value);
			} else if ("LONG" == type) {
				data.InitValueLong  = long.Parse(value);
			} else {
				data.InitValueStr   = value;
			}

			// リストに登録
			list_[i] = data;
			// Only the first row with a given label is reachable by label.
			if (!dic_.ContainsKey(data.Label)) {
				dic_.Add(data.Label, i);
			}
		}
	}
	
	public static void OnDestroy() {
		list_ = null;
		if (dic_ != null) {
			dic_.Clear();
			dic_ = null;
		}
	}
}
