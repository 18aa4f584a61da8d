/*
 * Loads event texts from a binary table, keeping only the text column for the current language,
 * and indexes them by row and by first-seen label. Each row holds a label, four language variants
 * of the text, then two integers. Init must be called before the lookups and Count, which
 * otherwise dereference null.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// イベントテキストクラス
/// </summary>
public class OriginEvent
{
	// イベントテキストのリスト
	private static OriginEvent[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public string Text { get; private set; }
	public int EventContent { get; private set; }
	public int Personality { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginEvent GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginEvent GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// イベントテキスト総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.EVTEVENTTXTLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginEvent[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginEvent data = new OriginEvent();
			data.Label          = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// Every branch consumes exactly four strings, whichever one it keeps, so the reader
			// stays aligned for the integers that follow. Plain Chinese shares the simplified
			// column, and any other language takes the second column.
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
			default:
				reader.GetString();
				data.Text           = reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			}

			// These two integers follow the four text columns in each row, so they are read after
			// the switch.
			data.EventContent  = reader.GetInt();
			data.Personality   = reader.GetInt();

			// リストに登録
			list_[i] = data;
			// Duplicate labels keep the first row index. GetId returns -1 and GetData(string)
			// returns null for unknown labels instead of throwing.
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
