using System.Collections.Generic;

/// <summary>
/// The player's progress on each quest: the count the server holds, against the count the quest
/// asks for. A quest opens once the quests it follows are done.
/// </summary>
public class QuestData
{
	private static Dictionary<string, QuestData> dic_ = new Dictionary<string, QuestData>();
	private static List<QuestData> list_ = new List<QuestData>();
	private static Queue<QuestData> complete_ = new Queue<QuestData>();

	public OriginQuest Origin { get; private set; }
	public int Count { get; private set; }

	public string Label { get { return Origin.Label; } }
	public string Name { get { return Origin.Name; } }
	public string Text { get { return Origin.Text; } }
	public QuestEffect.Base Effect { get { return Origin.QuestTask; } }

	/// <summary>The count is reached.</summary>
	public bool IsComplete
	{
		get { return Count >= Effect.Value; }
	}

	/// <summary>Still counting.</summary>
	public bool IsWaiting
	{
		get { return !IsComplete; }
	}

	/// <summary>Its earlier quests are done.</summary>
	public bool IsEnable
	{
		get { return Done(Origin.PreQuest1) && Done(Origin.PreQuest2); }
	}

	private static bool Done(string label)
	{
		QuestData pre = string.IsNullOrEmpty(label) ? null : GetData(label);
		return pre == null || pre.IsComplete;
	}

	public static QuestData GetData(string label)
	{
		QuestData q;
		return dic_.TryGetValue(label, out q) ? q : null;
	}

	public static List<QuestData> GetList()
	{
		return list_;
	}

	/// <summary>Every quest of the master data, with the counts the server sent.</summary>
	public static void AddData(Web.Api.ResultQuestCountData[] list)
	{
		dic_ = new Dictionary<string, QuestData>();
		list_ = new List<QuestData>();
		complete_.Clear();
		for (int i = 0; i < OriginQuest.Count; i++)
		{
			var q = new QuestData { Origin = OriginQuest.GetData(i) };
			if (dic_.ContainsKey(q.Label)) { continue; }
			dic_[q.Label] = q;
			list_.Add(q);
		}
		if (list == null) { return; }
		foreach (var c in list)
		{
			QuestData q = GetData(c.label);
			if (q != null) { q.Count = c.count; }
		}
	}

	/// <summary>The count the server holds; a quest it completes waits for its window.</summary>
	public void UpdateParam(int count)
	{
		bool waiting = IsWaiting;
		Count = count;
		if (waiting && IsComplete) { complete_.Enqueue(this); }
	}

	/// <summary>The next quest completed since it was last asked, or null.</summary>
	public static QuestData NextComplete()
	{
		return complete_.Count > 0 ? complete_.Dequeue() : null;
	}
}
