/*
 * Loads the BGM table into a static array and a label index, storing a label and a repeat flag per
 * entry. Lookups by label return null or -1 when the label is absent, while lookups by index throw
 * for an out-of-range id.
 */
using System;
using System.Collections.Generic;

public class OriginBgm
{
    static OriginBgm[] list_;
    static Dictionary<String, Int32> dic_;

    public String Label { get; private set; }
	public Boolean Repeat { get; private set; }
	

    public static OriginBgm GetData(Int32 id)
    {
        return list_[id];
    }

    public static OriginBgm GetData(String label)
    {
        if (dic_.ContainsKey(label) == false)
        {
            return null;
        }
        return list_[dic_[label]];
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
        Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.SNDBGMLIST);

        // ヘッダ情報.
        reader.Pos = OriginData.BYTES_HEADER;
        int num = reader.GetInt();

        list_ = new OriginBgm[num];
        dic_ = new Dictionary<String, Int32>();

        for (int i = 0; i < num; ++i)
        {
            OriginBgm data = new OriginBgm();

            data.Label = reader.GetString();
            // The flag is stored as an int, and only the value 1 counts as true, so 0, 2 or any
            // other value gives false.
            data.Repeat = reader.GetInt() == 1;
			

            list_[i] = data;

            // A repeated label stays mapped to its first index.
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
