/*
 * Collects item and coin drops per floor, plus the latest state of each hero, until they are sent
 * to the server. ChangeFloor writes the pending data, encoded by SecretCode, to unsent.bin under
 * the data path. Reading Json builds the send payload, empties every buffer, and deletes that file
 * if ExistJsonFile or ChangeFloor has marked it present. Init must run first to set the file name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 未送信データ
/// </summary>
public static class UnsentData
{
	//
	// ドロップ未送信データ
	//
	public class FloorDropData
	{
		public int		floor;			// 座標
		/// <summary>
		/// drops and drop_local_ids are always appended together, so the same index pairs an item
		/// label with its local ID.
		/// </summary>
		public List<string>	drops = new List<string>();	// アイテムラベル
		public List<int>	drop_local_ids = new List<int>();	// アイテムのローカルID
		public int		money;			// コイン
	};

	[System.Serializable]
	public class SendFloorDropData
	{
		public int		floor;			// 座標
		public string [] drops;			// アイテムラベル
		public int []	drop_local_ids;	// アイテムのローカルID
		public int		money;			// コイン
	};

	// 勇者未送信データ
	[System.Serializable]
	public class HeroUnsentData
	{
		public int	id;				// ID
		public int	hp;				// HP
		public int	escape;			// 逃げた位置
		public int	sort;			// 並び順
	};

	// 送信データ
	public class SendData
	{
		/// <summary>
		/// Each floor entry and hero entry is serialized to its own JSON string first, so these
		/// arrays hold JSON text nested inside the outer JSON.
		/// </summary>
		public string [] floor_datas;	// 座標データ
		public string [] hero_datas;	// 勇者データ
		public int floor;				// 座標	
		public int skill;				// スキル数
		public string msec;				// 計測時間
	};

	// 座標データ
	private static Dictionary<int, FloorDropData> floor_dic_ = new Dictionary<int, FloorDropData>();

	// 勇者データ
	private static Dictionary<int, HeroUnsentData> hero_dic_ = new Dictionary<int, HeroUnsentData>();

	// 新規ドロップ
	private static bool new_drop_ = false;

	// ファイル名
	private static string filename_;

	// 送信結果
	private enum ResultState
	{
		NO_DROP = 0,
		DROP,
	};

	// ファイル
	private static bool json_file_ = false;

	/// <summary>
	/// 新規ドロップ
	/// </summary>
	public static bool ExistJson { get { return new_drop_; } }

	/// <summary>
	/// ドロップデータジェイソン
	/// </summary>
	public static string Json
	{
		get
		{
			// Reading Json consumes the data: after the payload is built, the drop flag and both
			// dictionaries are cleared, so a second read gives empty arrays.
			string json = MakeSendJson();
			new_drop_ = false;
			floor_dic_.Clear();
			hero_dic_.Clear();

			// ファイル
			if (json_file_)
			{
				json_file_ = false;
				// The file is deleted only when json_file_ was set by ChangeFloor or
				// ExistJsonFile.
				Garrimex.File.Delete(filename_);
			}
			return json;
		}
	}

	/// <summary>
	/// ジェイソンファイルを調べる
	/// </summary>
	public static bool ExistJsonFile
	{
		get
		{
			// The check also records its result, which the Json getter uses to decide whether to
			// delete the file.
			json_file_ = Garrimex.File.Exist(filename_);
			return json_file_;
		}
	}

	/// <summary>
	/// ファイルから読み出したデータ
	/// </summary>
	public static string JsonFile
	{
		get
		{
			var data = Garrimex.File.Read(filename_);
			// The raw file content goes through SecretCode.RevertString before it is returned as
			// text.
			return SecretCode.RevertString(data);
		}
	}

	/// <summary>
	/// ファイル消去
	/// </summary>
	public static void DeleteJsonFile()
	{
		Garrimex.File.Delete(filename_);
		json_file_ = false;
	}

	/// <summary>
	/// フロア移動処理
	/// </summary>
	public static void ChangeFloor()
	{
		// 存在
		if (new_drop_)
		{
			// The whole pending snapshot is rewritten on each floor change that has new data. The
			// buffers and new_drop_ are kept, so Json still sends the same entries later.
			string json = MakeSendJson();
			byte[] buf = SecretCode.ConvertString(json);
			Garrimex.File.Write(filename_, buf);
			json_file_ = true;
		}
	}

	/// <summary>
	/// ドロップ
	/// </summary>
	/// <param name="drop_label"></param>
	/// <param name="floor"></param>
	public static void DropItem(string drop_label, int floor, int local_id)
	{
		if (floor_dic_.ContainsKey(floor) == false) { floor_dic_[floor] = new FloorDropData(); }
		floor_dic_[floor].floor = floor;
		floor_dic_[floor].drops.Add(drop_label);
		floor_dic_[floor].drop_local_ids.Add(local_id);

		new_drop_ = true;
	}

	/// <summary>
	/// ドロップ
	/// </summary>
	/// <param name="money"></param>
	/// <param name="floor"></param>
	public static void DropMoney(int money, int floor)
	{
		if (floor_dic_.ContainsKey(floor) == false) { floor_dic_[floor] = new FloorDropData(); }
		floor_dic_[floor].floor = floor;
		// Money from several drops on the same floor is summed into a single entry.
		floor_dic_[floor].money += money;

		new_drop_ = true;
	}
	
	/// <summary>
	/// 勇者更新
	/// </summary>
	/// <param name="hero"></param>
	public static void UpdateHero(HeroData hero)
	{
		if (hero_dic_.ContainsKey(hero.Id) == false) { hero_dic_[hero.Id] = new HeroUnsentData(); }
		hero_dic_[hero.Id].id = hero.Id;
		hero_dic_[hero.Id].hp = hero.Hp;
		hero_dic_[hero.Id].sort = hero.SortId;
		// Each update overwrites the hero's previous values, so only the latest state per hero ID
		// is sent.
		hero_dic_[hero.Id].escape = hero.EscapeFloor;

		new_drop_ = true;
	}

	/// <summary>
	/// 結果
	/// </summary>
	/// <param name="result"></param>
	public static void Result(Web.ApiUnsendData.ResultData result)
	{
		// 武器
		if (result.state == (int)ResultState.DROP)
		{
			// Only a state of 1, DROP, carries weapons; each weapon is passed to
			// WeaponData.UpdateDrop, and any other state changes nothing.
			if (result.drops.weapons != null)
			{
				foreach (var val in result.drops.weapons)
				{
					WeaponData.UpdateDrop(val);
				}
			}
		}
	}

	/// <summary>
	/// イニシャライズ
	/// </summary>
	public static void Init()
	{
		filename_ = AssetManager.DataPath + "unsent.bin";
	}

	/// <summary>
	/// 解放
	/// </summary>
	public static void OnDestroy()
	{
		if (floor_dic_ != null)
		{
			floor_dic_.Clear();
			floor_dic_ = null;
		}
		if (hero_dic_ != null)
		{
			hero_dic_.Clear();
			hero_dic_ = null;
		}
	}

	/// <summary>
	/// 送信データ作成
	/// </summary>
	/// <returns></returns>
	private static string MakeSendJson()
	{
		// インスタンス
		SendData data = new SendData();

		// 座標データ
		data.floor_datas = new string[floor_dic_.Count];
		int index = 0;
		foreach (var val in floor_dic_)
		{
			SendFloorDropData floor_data = new SendFloorDropData();
			floor_data.floor = val.Value.floor;
			floor_data.drops = val.Value.drops.ToArray();
			floor_data.drop_local_ids = val.Value.drop_local_ids.ToArray();
			floor_data.money = val.Value.money;
			
			data.floor_datas[index] = JsonUtility.ToJson(floor_data);
			++index;
		}

		// 勇者データ
		data.hero_datas = new string[hero_dic_.Count];
		index = 0;
		foreach(var val in hero_dic_)
		{
			data.hero_datas[index] = JsonUtility.ToJson(val.Value);
			++index;
		}

		// The current floor, the skill crest count and a date string from WebUtility are added
		// alongside the buffered entries.
		data.floor = CommonData.Floor;
		data.skill = CommonData.SkillCrest;
		data.msec = WebUtility.GetDateString();

		// 作成
		return JsonUtility.ToJson(data);
	}
}
