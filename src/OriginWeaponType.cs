/*
 * Loads the weapon type names from a binary asset into a static array and a label index.
 * OriginWeapon.Init indexes this array by each weapon's ARM_TYPE value, so the record order in the
 * file decides which type each id refers to, and this table must be loaded first.
 */
using System.Collections.Generic;

/// <summary>
/// 武器タイプ
/// </summary>
public class OriginWeaponType
{
    /// <summary>ID名</summary>
    public string Label { get; private set; } = null;
    /// <summary>名前</summary>
    public string Name { get; private set; } = null;

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginWeaponType GetData (int id)
    {
        // There is no range check: id must be between 0 and Count-1.
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginWeaponType GetData (string label)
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
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.DATARMTIPELIST);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginWeaponType[len];
        dic_ = new Dictionary<string, int> ();
        // Each record is a label followed by four name strings, one for each language column.
        for (int i = 0; i < len; i++)
        {
            OriginWeaponType one = new OriginWeaponType ();
            one.Label = bin_read.GetString ();
            // English keeps column 1, Korean and Chinese column 3, Traditional Chinese column 4,
            // and any other language column 2. The unused strings are still read to keep the
            // reader aligned.
            switch (CommonData.Language)
            {
                case UnityEngine.SystemLanguage.English:
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    break;
                case UnityEngine.SystemLanguage.Korean:
                case UnityEngine.SystemLanguage.Chinese:
                case UnityEngine.SystemLanguage.ChineseSimplified:
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    break;
                case UnityEngine.SystemLanguage.ChineseTraditional:
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Name = bin_read.GetString ();
                    break;
                default:
                    bin_read.GetString ();
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    break;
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
    static OriginWeaponType[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
