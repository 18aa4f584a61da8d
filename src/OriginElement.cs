/*
 * Loads the element table into a static array and a label index, resolving each element name for
 * the current language while the rest of the record is read. OriginEnemy.Init looks elements up
 * here by integer id, which is the record's position in the file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OriginElement
{
    static OriginElement[] list_;
    static Dictionary<String, Int32> dic_;

    public String Label { get; private set; }
    public String Name { get; private set; }

    public static OriginElement GetData(Int32 id)
    {
        return list_[id];
    }

    public static OriginElement GetData(String label)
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
        Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATELEMENTLIST);

        // ヘッダ情報.
        reader.Pos = OriginData.BYTES_HEADER;
		int num = reader.GetInt();

        list_ = new OriginElement[num];
        dic_ = new Dictionary<String, Int32>();

		for (int i = 0; i < num; ++i)
		{
			OriginElement data = new OriginElement();

		    // Each record is a label followed by four localized names. All four are consumed so
		    // the next record starts in the right place.
		    data.Label = reader.GetString();

		                    // CommonData.Language is read per record during Init, so a later
		                    // language change does not update Name until Init runs again. Japanese
		                    // takes the first name, Chinese and ChineseSimplified the third,
		                    // ChineseTraditional the fourth, and every other language the second.
		                    switch (CommonData.Language)
		                    {
		                        case SystemLanguage.Japanese:
		                            data.Name = reader.GetString();
		                            reader.GetString();
		                            reader.GetString();
		                            reader.GetString();
		                            break;
		                        case SystemLanguage.ChineseSimplified:
		                        case SystemLanguage.Chinese:
		                            reader.GetString();
		                            reader.GetString();
		                            data.Name = reader.GetString();
		                            reader.GetString();
		                            break;
		                        case SystemLanguage.ChineseTraditional:
		                            reader.GetString();
		                            reader.GetString();
		                            reader.GetString();
		                            data.Name = reader.GetString();
		                            break;

		                        default:
		                            reader.GetString();
		                            data.Name = reader.GetString();
		                            reader.GetString();
		                            reader.GetString();
		                            break;
		                    }

		    list_[i] = data;

			// With a repeated label, GetId returns the first position, while GetData(Int32) can
			// still reach both records.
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
