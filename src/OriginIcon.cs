/*
 * Loads icon definitions, each a label, a name, an atlas value, a width and a height, into an
 * array and a label dictionary. Item, quest and shop tables look up icons here while loading, so
 * this Init must run before theirs.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// アイコンクラス
/// </summary>
public class OriginIcon
{
	// アイコンのリスト
	private static OriginIcon[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public string Name { get; private set; }
	public Id.Atlas Atlas { get; private set; }
	public int Width { get; private set; }
	public int Height { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginIcon GetData(int id) {
		// OriginShop calls this with an integer read from its table, so that integer is treated as
		// a row index here.
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginIcon GetData(string label) {
		// Returns null for an unknown label instead of throwing.
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// アイコン総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.RESICONLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginIcon[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginIcon data = new OriginIcon();
			data.Label        = reader.GetString();
			data.Name         = reader.GetString();
			// The atlas field is stored as a raw integer and cast to Id.Atlas without a range
			// check.
			data.Atlas = (Id.Atlas)reader.GetInt();
			data.Width        = reader.GetInt();
			data.Height        = reader.GetInt();

			// リストに登録
			list_[i] = data;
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
