/*
 * Reads the battle background table into a static array indexed by record position and a
 * dictionary from label to that position. Each record is a label, a name and an atlas id read in
 * that order, so the read order must match the bytes layout.
 */
using System;
using System.Collections.Generic;

public class OriginBgBattle
{
    static OriginBgBattle[] list_;
    static Dictionary<String, Int32> dic_;

    public String Label { get; private set; }
	public String Name { get; private set; }
    public Int32 AtlasID { get; private set; }

    public static OriginBgBattle GetData(Int32 id)
    {
        return list_[id];
    }
    public static OriginBgBattle GetData(String label)
    {
        if (dic_.ContainsKey(label) == false)
        {
            return null;
        }
        return list_[dic_[label]];
    }

    public static OriginBgBattle[] GetList()
    {
        // Returns the internal array itself, so a change a caller makes to its slots is seen by
        // every later lookup.
        return list_;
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
        Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.RESBGBATTLELIST);

        reader.Pos = OriginData.BYTES_HEADER;

        int lang_num = reader.GetInt();

        list_ = new OriginBgBattle[lang_num];
        dic_ = new Dictionary<String, Int32>();

        for (int i = 0; i < lang_num; ++i)
        {
		            OriginBgBattle data = new OriginBgBattle();

            data.Label = reader.GetString();
            data.Name = reader.GetString();
            data.AtlasID = reader.GetInt();

            list_[i] = data;

            // Duplicate labels keep their first index, so GetData(label) and GetId never reach the
            // later copies.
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
