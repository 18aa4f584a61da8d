/*
 * Loads quest master data, resolving each row's icon through OriginIcon, its type name through the
 * ID.QUEST_TYPE enum, and its two option strings into a parameter and a count that feed
 * QuestEffect.System.Create. Each row is read in fixed order: label, eight localized strings, icon
 * label, type, two options, count type, two prerequisite labels, cost and time. OriginIcon.Init
 * must run first, and any unknown enum name makes Enum.Parse throw and stops loading.
 */
#pragma warning disable 0219
using UnityEngine;
using System;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// クエストクラス
/// </summary>
public class OriginQuest
{
	// クエストのリスト
	private static OriginQuest[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;
	
	// プロパティプロパティ
	public string Label { get; private set; }
	public Id.Atlas Icon { get; private set; }
	public ID.QUEST_TYPE Type { get; private set; }
	public string PreQuest1 { get; private set; }
	public string PreQuest2 { get; private set; }
	private SecurityInt cost_ = new SecurityInt(0);
	public int Cost {
		get { return cost_.Value; }
		private set { cost_.Value = value; }
	}
	public int Time { get; private set; }
	public int Param { get; private set; } //!< リソース取得クエスト時のリソースタイプ
	public string CountType { get; private set; }
	public string Name { get; private set; }
	public string Text { get; private set; }
	/// <summary>
	/// Built once per quest at load time from the type, parameter and count.
	/// </summary>
	public QuestEffect.Base QuestTask { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginQuest GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginQuest GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// クエスト総数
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATQUESTLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;
		
		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginQuest[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginQuest data = new OriginQuest();
			data.Label          = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// Each branch consumes two four-column blocks, name then text, keeping the column for
			// the current language so the reader stays aligned.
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


			string icon = reader.GetString();
			data.Icon = OriginIcon.GetData(icon).Atlas;
			// Enum.Parse matches the member name case-sensitively here, so the table must spell
			// QUEST_TYPE names exactly.
			data.Type           = (ID.QUEST_TYPE)Enum.Parse(typeof(ID.QUEST_TYPE), 
			                                                reader.GetString());

			int param;
			int count;
			string option1 = reader.GetString();
			string option2 = reader.GetString ();
			data.CountType = reader.GetString ();
			// For QTYP_0002 and QTYP_0003, option1 names a JOB_TYPE member, and for QTYP_0004 it
			// names a BOX_TYPE member; either is converted to its numeric value. Other types read
			// option1 as a number, and only that last branch also stores it in Param, so Param
			// stays 0 for the three enum-based types.
			if(data.Type == ID.QUEST_TYPE.QTYP_0002)
			{
				param = (int)Enum.Parse(typeof(ID.JOB_TYPE), option1);
				// TryParse leaves count at 0 when option2 is empty or not a number, so no
				// exception is raised for it.
				int.TryParse(option2, out count);
			}
			else if(data.Type == ID.QUEST_TYPE.QTYP_0003)
			{
				param = (int)Enum.Parse(typeof(ID.JOB_TYPE), option1);
				int.TryParse(option2, out count);
			}
			else if(data.Type == ID.QUEST_TYPE.QTYP_0004)
			{
				param = (int)Enum.Parse(typeof(ID.BOX_TYPE), option1);
				int.TryParse(option2, out count);
			}
			else//QTYP_0001，とQTYP_0005以降
			{
				int.TryParse (option1, out param);
				int.TryParse(option2, out count);
				data.Param = param;
			}

			data.QuestTask = QuestEffect.System.Create(data.Type, param, count);

			data.PreQuest1      = reader.GetString();
			data.PreQuest2      = reader.GetString();
			data.Cost           = reader.GetInt();
			// The table value is multiplied by 60 before storage, so 5 becomes 300.
			data.Time           = reader.GetInt() * 60;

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
