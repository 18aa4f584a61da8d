/*
 * Builds the hero master data from two binary tables: a bone table that fills a job-by-weapon grid
 * of prefabs, then the hero list whose rows are resolved against job, skill and element tables.
 * Init sizes the grid from OriginHeroClass.Count and OriginWeaponType.Count and looks up
 * OriginHeroClass, OriginSkill and OriginElement, so those must be initialized first. Each hero
 * receives the grid row for its job, and Prefab1 and Prefab2 pick from that row by equipped arm
 * type.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// 勇者クラス
/// </summary>
public class OriginHero : OriginChara
{
	// 勇者のリスト
	private static OriginHero[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティ
	public int Cost { get; private set; }
	public int Charge { get; private set; }
	public ID.ARM_TYPE Equip1 { get; private set; }
	public ID.ARM_TYPE Equip2 { get; private set; }
	public string RevHero { get; private set; }
	public string RevItem { get; private set; }
	public int RevItemNum { get; private set; }
	private SecurityInt rev_point_ = new SecurityInt(0);
	public int RevPoint {
		get { return rev_point_.Value; }
		private set { rev_point_.Value = value; }
	}
	private SecurityInt gacha_type_ = new SecurityInt(0);
	public int GachaType {
		get { return gacha_type_.Value; }
		private set { gacha_type_.Value = value; }
	}
	private SecurityInt find_ = new SecurityInt(0);
	public int Find {
		get { return find_.Value; }
		private set { find_.Value = value; }
	}
	public int Personality { get; private set; }
	/// <summary>
	/// Indexes the job's prefab row by the arm type's numeric value, so an arm type value at or
	/// beyond OriginWeaponType.Count throws IndexOutOfRangeException.
	/// </summary>
	public Id.Prefab Prefab1 {
		get { return Prefabs[(int)Equip1]; }
	}
	public Id.Prefab Prefab2 {
		get { return Prefabs[(int)Equip2]; }
	}
	public OriginHeroClass OriginClass { get; private set; }
	
	
	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginHero GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginHero GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// 勇者総数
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
		// ボーンデータ取得
		Garrimex.BinaryReader bone_reader = Loader.Bytes.Load(Id.Bytes.DATHEROSPINE);
		
		// データ1行目は汎用データ
		bone_reader.Pos = OriginData.BYTES_HEADER;
		
		// 総行数取得
		int bone_max = bone_reader.GetInt();
		
		// The grid has one row per job class and one column per weapon type. Cells that no bone
		// row names keep the default Id.Prefab value.
		Id.Prefab[][] prefabs = new Id.Prefab[OriginHeroClass.Count][];
		for (int i = 0; i < OriginHeroClass.Count; i++)
		{
			prefabs[i] = new Id.Prefab[OriginWeaponType.Count];
		}
		
		// ボーンデータに必要なプレハブ作る
		for (int i = 0; i < bone_max; i++)
		{
			// Each bone row is prefab, class id, weapon id. For example, a row 12, 1, 3 stores
			// prefab 12 in prefabs[1][3], and a later row with the same pair overwrites it.
			Id.Prefab prefab = (Id.Prefab)bone_reader.GetInt();
			int class_id = bone_reader.GetInt();
			int weapon_id = bone_reader.GetInt();
			prefabs[class_id][weapon_id] = prefab;
		}


		// 通常読込
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATHEROLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginHero[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++)
		{
			OriginHero data = new OriginHero();
			data.Label = reader.GetString();
			// SetName reads its own fields from the reader, so it must stay at this position in
			// the field order.
			data.SetName(reader);
			data.Text = reader.GetString();
			reader.GetString();      // 使われないテキスト
			data.Rank = reader.GetInt();
			data.Job = (ID.JOB_TYPE)reader.GetInt();
			// The job value doubles as the index into OriginHeroClass and into the prefab grid
			// below.
			data.OriginClass = OriginHeroClass.GetData((int)data.Job);
			data.GachaType = reader.GetInt();
			data.Skill = reader.GetString();
			data.OriginSkill = OriginSkill.GetData(data.Skill);
			data.Element = reader.GetInt();
			data.OriginElement = OriginElement.GetData(data.Element);
			data.Weak = reader.GetInt();
			data.Cost = reader.GetInt();
			data.Charge = reader.GetInt();
			data.Equip1 = (ID.ARM_TYPE)reader.GetInt();
			data.Equip2 = (ID.ARM_TYPE)reader.GetInt();
			data.RevHero = reader.GetString();
			data.RevItem = reader.GetString();
			data.RevItemNum = reader.GetInt();
			data.RevPoint = reader.GetInt();
			data.HpBase = reader.GetInt();
			data.AtkBase = reader.GetInt();
			data.Find = reader.GetInt();
			data.Color = RGBStrToColor(reader.GetString());
			data.Color2 = RGBStrToColor(reader.GetString());
			data.Personality = reader.GetInt();

			// Heroes of the same job share this row array by reference rather than each getting a
			// copy.
			data.Prefabs = prefabs[(int)data.Job];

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
