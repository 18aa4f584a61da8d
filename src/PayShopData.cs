using System.Collections.Generic;

/// <summary>
/// A coin pack sold for real money: the shop row it shows and the store's product id.
/// </summary>
public class PayShopData
{
	private static Dictionary<string, PayShopData> dic_ = new Dictionary<string, PayShopData>();
	private static List<PayShopData> list_ = new List<PayShopData>();

	public OriginShop Origin { get; private set; }
	public string ProductID { get; private set; }

	public string Label { get { return Origin.Label; } }
	public string Name { get { return Origin.Name; } }
	public string Text { get { return Origin.Text; } }
	public float Price { get { return Origin.Cost; } }

	public static PayShopData GetData(string label)
	{
		PayShopData data;
		return dic_.TryGetValue(label, out data) ? data : null;
	}

	public static List<PayShopData> GetList()
	{
		return list_;
	}

	/// <summary>The list the server sells now, in place of the one before.</summary>
	public static void AddData(Web.Api.ResultPayShopData[] list)
	{
		dic_ = new Dictionary<string, PayShopData>();
		list_ = new List<PayShopData>();
		if (list == null) { return; }
		foreach (var d in list)
		{
			var data = new PayShopData { Origin = OriginShop.GetData(d.label), ProductID = d.product_id };
			dic_[d.label] = data;
			list_.Add(data);
		}
	}
}
