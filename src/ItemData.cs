using System.Collections.Generic;

/// <summary>
/// An item stack the player holds.
/// </summary>
public class ItemData
{
	private static Dictionary<string, ItemData> dic_ = new Dictionary<string, ItemData>();
	private static List<ItemData> list_ = new List<ItemData>();

	public OriginItem Origin { get; private set; }
	public int Num { get; set; }

	public string Label { get { return Origin.Label; } }
	public string Name { get { return Origin.Name; } }
	public Id.Atlas Icon { get { return Origin.Icon; } }

	public static ItemData GetData(string label)
	{
		ItemData item;
		return dic_.TryGetValue(label, out item) ? item : null;
	}

	public static List<ItemData> GetList()
	{
		return list_;
	}

	/// <summary>Adds num of an item, making its stack on the first one.</summary>
	public static void AddData(string label, int num)
	{
		ItemData item = GetData(label);
		if (item == null)
		{
			item = new ItemData { Origin = OriginItem.GetData(label) };
			dic_[label] = item;
			list_.Add(item);
		}
		item.Num += num;
	}

	/// <summary>Sets a stack to the count the server holds.</summary>
	public static void UpdateData(Web.StructItemData data)
	{
		AddData(data.label, 0);
		GetData(data.label).Num = data.count;
	}

	public static void Init()
	{
		dic_ = new Dictionary<string, ItemData>();
		list_ = new List<ItemData>();
	}
}
