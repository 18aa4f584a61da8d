/*
 * Loads item master data, where each row is a label, a localized name and text, a rank, an icon
 * label and a sell price. The icon label is resolved through OriginIcon during loading, so
 * OriginIcon.Init must already have run. GetList returns the backing array for callers that walk
 * every item.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// アイテムクラス
/// </summary>
public class OriginItem
{
	// アイテムのリスト
	private static OriginItem[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public string Name { get; private set; }
	public string Text { get; private set; }
	public int Rank { get; private set; }
	/// <summary>
	/// Holds only the icon's atlas value, copied out of OriginIcon at load time.
	/// </summary>
	public Id.Atlas Icon { get; private set; }
	private SecurityInt sell_price_ = new SecurityInt(0);
	public int SellPrice {
		get { return sell_price_.Value; }
		private set { sell_price_.Value = value; }
	}

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginItem GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginItem GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// アイテム総数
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
	/// アイテムリスト
	/// </summary>
	public static OriginItem[] GetList() {
		// Returns the same array instance on every call; it is null before Init and after
		// OnDestroy.
		return list_;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATITEMLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginItem[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginItem data = new OriginItem();
			data.Label          = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// Rows carry two localized blocks of four columns each, name then text, so every
			// branch reads eight strings and keeps the two at the language's offset. For example,
			// ChineseTraditional keeps the fourth and eighth.
			case SystemLanguage.Japanese:
				data.Name           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				reader.GetString();
				reader.GetString();
				data.Name           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseTraditional:
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Name           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				break;
			default:
				reader.GetString();
				data.Name           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			}


			data.Rank           = reader.GetInt();
			// Looks up the icon by label. A label missing from the icon table makes GetData return
			// null, and reading Atlas from it then throws NullReferenceException.
			data.Icon = OriginIcon.GetData(reader.GetString()).Atlas;
			data.SellPrice      = reader.GetInt();

			// リストに登録
			list_[i] = data;
			// Duplicate labels keep the first row for label lookups.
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
