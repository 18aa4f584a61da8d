/*
 * Loads the shop tab table from a binary asset into a static array and a label-to-index
 * dictionary, and serves lookups by index or label. Init must run before any lookup, and OnDestroy
 * drops both containers. Each record carries four text columns, and only the one chosen by
 * CommonData.Language is kept.
 */
using System.Collections.Generic;

public class OriginShopTab
{
    public string Label{ get; private set; }
    public string Text{ get; private set; }

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginShopTab GetData (int id)
    {
        // There is no range check: id must be between 0 and Count-1, and Init must already have
        // run.
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginShopTab GetData (string label)
    {
        // An unknown label gives null here and -1 from GetId.
        if (!dic_.ContainsKey (label))
        {
            return null;
        }
        return list_ [dic_ [label]];
    }
    /// <summary>要素の数を返す</summary>
    public static int Count
    {
        get { return list_.Length; }
    }
    public static int GetId (string label)
    {
        if (!dic_.ContainsKey (label))
        {
            return -1;
        }
        return dic_[label];
    }
    /// <summary>初期化</summary>
    public static void Init ()
    {
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.DATSHOPTABLIST);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginShopTab[len];
        dic_ = new Dictionary<string, int> ();
        // Each record is read in file order: label, an int that is discarded, four language
        // strings and a trailing discarded int. Every field must be consumed so the reader stays
        // aligned on the next record.
        for (int i = 0; i < len; i++)
        {
            OriginShopTab one = new OriginShopTab ();
            one.Label = bin_read.GetString ();
            bin_read.GetInt ();
            // English keeps column 1, Korean and both Chinese forms column 3, Traditional Chinese
            // column 4, and any other language falls to default, which keeps column 2.
            switch (CommonData.Language)
            {
                case UnityEngine.SystemLanguage.English:
                    one.Text = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    break;
                case UnityEngine.SystemLanguage.Korean:
                case UnityEngine.SystemLanguage.Chinese:
                case UnityEngine.SystemLanguage.ChineseSimplified:
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    bin_read.GetString ();
                    break;
                case UnityEngine.SystemLanguage.ChineseTraditional:
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    break;
                default:
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    break;
            }
            bin_read.GetInt ();
            list_ [i] = one;
            // Add throws on a repeated key, so labels in this file must be unique.
            dic_.Add (one.Label, i);
        }
    }
    /// <summary>削除</summary>
    public static void OnDestroy ()
    {
        // After this, Count and every lookup throw until Init runs again.
        list_ = null;
        dic_?.Clear ();
        dic_ = null;
    }
    static OriginShopTab[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
