/*
 * Loads the enemy type table from a binary asset into a static array indexed by row and a
 * dictionary from label to row, then serves lookups by index or label. Init must run before any
 * lookup because both collections start null, and OnDestroy sets them back to null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵タイプクラス
/// </summary>
public class OriginEnemyType
{
	// 敵タイプのリスト
	private static OriginEnemyType[] list_ = null;
	/// <summary>
	/// Maps each label to the row of its first occurrence, so a later row with the same label is
	/// reachable only by index.
	/// </summary>
	private static Dictionary<string,  int> dic_ = null;

	// プロパティプロパティ
	public string Label { get; private set; }
	public string Name { get; private set; }
	private SecurityInt unique_atk_ = new SecurityInt(0);
	public int UniqueAtk {
		get { return unique_atk_.Value; }
		private set { unique_atk_.Value = value; }
	}

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginEnemyType GetData(int id) {
		// There is no bounds check, so an id outside 0..Count-1 throws IndexOutOfRangeException.
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginEnemyType GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// 敵タイプ総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.CHRENEMYCLASSLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginEnemyType[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginEnemyType data = new OriginEnemyType();
			// Fields are read in fixed order: label, name, unique attack. Reading one field too
			// many or too few shifts every following row.
			data.Label         = reader.GetString();
			data.Name          = reader.GetString();
			data.UniqueAtk     = reader.GetInt();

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
