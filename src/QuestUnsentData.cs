/*
 * Buffers quest count increments per quest label until a server reply arrives. UpdateQuestCount
 * adds 1 to every enabled, waiting quest whose count type matches. GetList hands out a copy of the
 * pending entries. Result applies the server's counts to QuestData and then drops all pending
 * entries. Init must run before any counts are added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クエスト未送信データ
/// </summary>
public static class QuestUnsentData
{
	//
	// クエストカウント未送信データ
	//
	public class QuestCountData
	{
		public string	quest;	// クエストラベル
		public int		count;	// カウント
	};

	private enum ResultState
	{
		NO_QUEST_COUNT = 0,
		QUEST_COUNT,
	};

	// クエストカウントリスト
	private static Dictionary<string, QuestCountData> quest_dic_ = null;

	//
	// クエストカウント更新
	//
	public static void UpdateQuestCount(string type)
	{
		var quest_datas = QuestData.GetList();
		foreach(var val in quest_datas)
		{
			if (val.Origin.CountType != type) { continue; }
			if (val.IsEnable == false || val.IsWaiting == false) { continue; }
			UpdateCount(val.Label);
		}
	}

	//
	// クエストカウント更新
	//
	public static void UpdateCount(string label, int add = 1)
	{
		// The first increment for a label creates its entry, so that entry's count becomes 0 plus
		// add.
		if (quest_dic_.ContainsKey(label) == false) { quest_dic_[label] = new QuestCountData(); }
		quest_dic_[label].quest = label;
		quest_dic_[label].count += add;
	}

	//
	// リスト取得
	//
	public static List<QuestCountData> GetList()
	{
		// Before Init or after OnDestroy, GetList returns a fresh empty list instead of failing.
		if (quest_dic_ == null) { return new List<QuestCountData>(); }
		return new List<QuestCountData>(quest_dic_.Values);
	}

	//
	// 送信結果取出し
	//
	public static void Result(Web.Api.ResultQuestCountData[] result)
	{
		if (result != null)
		{
			foreach(var val in result)
			{
				QuestData.GetData(val.label).UpdateParam(val.count);
			}
		}

		// Pending counts are cleared even when result is null, so nothing is kept for a retry.
		quest_dic_.Clear();
	}

	//
	// 初期化
	//
	public static void Init()
	{
		quest_dic_ = new Dictionary<string, QuestCountData>();
	}

	//
	// 解放
	//
	public static void OnDestroy()
	{
		if (quest_dic_ != null)
		{
			quest_dic_.Clear();
			quest_dic_ = null;
		}
	}
}
