/*
 * Loads the job class table, keeping one localized name per row, and serves it by row index or
 * label. Its Count sizes the job dimension of the hero prefab grid in OriginHero.Init, so this
 * Init has to run before that one. OnDestroy clears both collections, after which lookups throw.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 職種クラス
/// </summary>
public class OriginHeroClass
{
	// 職種のリスト
	private static OriginHeroClass[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティ
	public string Label { get; private set; }
	public string Name { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginHeroClass GetData(int id) {
		// The row index equals the numeric job value used elsewhere; for example, OriginHero
		// passes (int)Job here. Out-of-range ids throw.
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginHeroClass GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// 職種総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATHEROCLASSLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginHeroClass[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginHeroClass data = new OriginHeroClass();
			data.Label          = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// All four name columns are always read so the next row starts in the right place.
			// Only the column matching CommonData.Language is kept, with plain Chinese treated as
			// simplified and any other language taking the second column.
			case SystemLanguage.Japanese:
				data.Name           = reader.GetString();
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
				break;
			case SystemLanguage.ChineseTraditional:
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Name           = reader.GetString();
				break;
			default:
				reader.GetString();
				data.Name           = reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			}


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
