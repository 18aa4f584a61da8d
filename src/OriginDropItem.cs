/*
 * Loads drop item entries, each tying a drop class to an item with a type, a weight and a minimum
 * floor, and serves lookups by position, label or drop class. The label index keeps the first
 * record for a repeated label.
 */
using System;
using System.Collections.Generic;

public class OriginDropItem
{
    static OriginDropItem[] list_;
    static Dictionary<String, Int32> dic_;

    public String Label { get; private set; }
	public String DropClass { get; private set;}
    public Int32 Type { get; private set; }
    public String Item { get; private set; }
    public Int32 Weight { get; private set; }
    public Int32 MinFloor { get; private set; }

    public static OriginDropItem GetData(Int32 id)
    {
        return list_[id];
    }

    public static OriginDropItem GetData(String label)
    {
        if (dic_.ContainsKey(label) == false)
        {
            return null;
        }
        return list_[dic_[label]];
    }

    /// <summary>
    /// Scans in file order and returns only the first entry whose DropClass matches, or null when
    /// none does. Entries sharing a class are not gathered or weighted here. Calling it before Init
    /// throws, since list_ is still null.
    /// </summary>
    public static OriginDropItem GetDropData( String drop_class)
    {

        for (int i = 0; i < list_.Length; ++i)
        {
            if (list_[i].DropClass == drop_class)
            {
                return list_[i];
            }
        }

        return null;
    }


    public static Int32 Count
    {
        get { return list_.Length; }
    }

    public static Int32 GetId(String label)
    {
        if (dic_.ContainsKey(label) == false)
        {
            return -1;
        }
        return dic_[label];
    }

    public static void Init()
    {
        Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATDROPITEMLIST);

        // ヘッダ情報.
        reader.Pos = OriginData.BYTES_HEADER;
		int num = reader.GetInt();

        list_ = new OriginDropItem[num];
        dic_ = new Dictionary<String, Int32>();

		for (int i = 0; i < num; ++i)
		{
			OriginDropItem data = new OriginDropItem();

		    // Six fields are read per record in this fixed order, so a change to the bytes layout
		    // must be mirrored here.
		    data.Label = reader.GetString();
			data.DropClass = reader.GetString();
			data.Type = reader.GetInt();
			data.Item = reader.GetString();
			data.Weight = reader.GetInt();
			data.MinFloor = reader.GetInt();


			list_[i] = data;

			if (dic_.ContainsKey(data.Label) == false)
			{
				dic_.Add(data.Label, i);
                
			}
        }
    }

    public static void OnDestroy()
    {
        list_ = null;
        if (dic_ != null)
        {
            dic_.Clear();
            dic_ = null;
        }
    }
}
