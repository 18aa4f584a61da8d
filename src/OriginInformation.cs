/*
 * Loads information entries, each a label, four language variants of a text and two integers,
 * keeping only the text for the current language. Besides lookups by index or label, List exposes
 * the whole array for iteration. Init must run first, as every member dereferences the static
 * collections.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// インフォメーションクラス
/// </summary>
public class OriginInformation
{
	// インフォメーションのリスト
	private static OriginInformation[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public int Use { get; private set; }
	public int Time { get; private set; }
	public string Text { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginInformation GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginInformation GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// インフォメーション総数
	/// </summary>
	public static int Count {
		get { return list_.Length; }
	}
	/// <summary>
	/// インフォメーションリスト
	/// </summary>
	public static OriginInformation[] List {
		// Hands out the live array rather than a copy, so an entry replaced by a caller is seen by
		// every other user until the next Init.
		get { return list_; }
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.TXTINFOMATION);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginInformation[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginInformation data = new OriginInformation();
			data.Label          = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// Each branch reads all four columns to keep the byte position aligned, and Chinese
			// and ChineseSimplified share the third column.
			case SystemLanguage.Japanese:
				data.Text           = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseTraditional:
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text           = reader.GetString();
				break;
			default:            // English
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			}

			// Both integers are stored as read, with no conversion or range check.
			data.Use            = reader.GetInt();
			data.Time           = reader.GetInt();

			// リストに登録
			list_[i] = data;
			// A repeated label keeps pointing at its first row, while later duplicates remain in
			// List and by index.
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
