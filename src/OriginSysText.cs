/*
 * Loads the system texts from a binary asset into a static array and a label index. For each
 * record it keeps the one of four language columns that matches CommonData.Language. InAppPurchase
 * reads dialog text here by label, so Init must run before those dialogs are built.
 */
using System.Collections.Generic;

/// <summary>
/// システムテキスト
/// </summary>
public class OriginSysText
{
    public string Label { get; private set; }
    public string Text { get; private set; }

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginSysText GetData (int id)
    {
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginSysText GetData (string label)
    {
        // An unknown label gives null, so callers that read .Text straight from the result need
        // the label to exist.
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
        return dic_ [label];
    }
    /// <summary>初期化</summary>
    public static void Init ()
    {
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.TXTSYSTEM);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginSysText[len];
        dic_ = new Dictionary<string, int> ();
        for (int i = 0; i < len; i++)
        {
            OriginSysText one = new OriginSysText ();
            one.Label = bin_read.GetString ();
            // Column choice matches the other tables: English takes column 1, Korean and Chinese
            // column 3, Traditional Chinese column 4, and anything else column 2. The other three
            // strings are still read to keep the reader aligned.
            if (CommonData.Language == UnityEngine.SystemLanguage.English)
            {
                one.Text = bin_read.GetString ();
                bin_read.GetString ();
                bin_read.GetString ();
                bin_read.GetString ();
            }
            else if (CommonData.Language == UnityEngine.SystemLanguage.Korean || CommonData.Language == UnityEngine.SystemLanguage.Chinese || CommonData.Language == UnityEngine.SystemLanguage.ChineseSimplified)
            {
                bin_read.GetString ();
                bin_read.GetString ();
                one.Text = bin_read.GetString ();
                bin_read.GetString ();
            }
            else if (CommonData.Language == UnityEngine.SystemLanguage.ChineseTraditional)
            {
                bin_read.GetString ();
                bin_read.GetString ();
                bin_read.GetString ();
                one.Text = bin_read.GetString ();
            }
            else
            {
                bin_read.GetString ();
                one.Text = bin_read.GetString ();
                bin_read.GetString ();
                bin_read.GetString ();
            }
            list_ [i] = one;
            // A repeated label keeps its first index, so GetData(label) returns the earliest
            // record.
            if (!dic_.ContainsKey (one.Label))
            {
                dic_.Add (one.Label, i);
            }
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
    static OriginSysText[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
