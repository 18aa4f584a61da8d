/*
 * Loads motion entries, each a label and a hit time, and indexes them by row and label. The table
 * stores the hit time as an integer that Init scales to a float, and Init must run before any
 * lookup.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// モーションクラス
/// </summary>
public class OriginMotion
{
	// モーションのリスト
	private static OriginMotion[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public float HitTime { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginMotion GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginMotion GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// モーション総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.CHRMOTIONLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginMotion[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginMotion data = new OriginMotion();
			data.Label   = reader.GetString();
			// The integer is multiplied by 1/30, so a stored 15 gives 0.5 and 45 gives 1.5.
			data.HitTime = reader.GetInt() * (1f / 30f);

			// リストに登録
			list_ [i] = data;
			// If a label repeats, only its first row is found through GetData(string) and GetId.
			if (!dic_.ContainsKey (data.Label)) {
				dic_.Add (data.Label, i);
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
