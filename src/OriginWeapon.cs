/*
 * Loads the weapon table from a binary asset into a static array and a label index, and resolves
 * each weapon's level-up item, icon atlas and weapon type from other tables while reading.
 * OriginItem, OriginIcon and OriginWeaponType must therefore be initialised first. Power and Wait
 * are kept in security wrappers behind plain properties. Rare and TypeStr are computed from stored
 * fields each time they are read.
 */
using System.Collections.Generic;

/// <summary>
/// マスターの武器
/// </summary>
public class OriginWeapon
{
    /// <summary>ID名</summary>
    public string Label { get; private set; } = null;
    /// <summary>名前</summary>
    public string Name { get; private set; } = null;
    /// <summary>
    /// Power and Wait are read and written only through their properties, so callers see plain
    /// values.
    /// </summary>
    private SecurityInt power_ = new SecurityInt(0); // 攻撃威力
    /// <summary>攻撃力</summary>
    public int Power
    {
        get { return power_.Value; }
        private set { power_.Value = value; }
    }
    /// <summary>レア度(0ノーマル1スペシャル2ウルトラ)</summary>
    public int Rank { get; private set; } = 0;
    /// <summary>レベルアップ時に必要なアイテム</summary>
    public OriginItem LvUpItem { get; private set; } = null;
    /// <summary>当たり時のモーションナンバー(0リンク用)</summary>
    public int Motion { get; private set; } = 0;
    /// <summary>画像ファイル名</summary>
    public string Image { get; private set; } = null;
    /// <summary>武器タイプ(id)</summary>
    public ID.ARM_TYPE Type { get; private set; }
    /// <summary>所持している時の売却価格</summary>
    public int SellPrice { get; private set; } = 0;
    /// <summary>範囲タイプ(0前方扇 1円 2前方短形)</summary>
    public int RangeType { get; private set; } = 0;
    /// <summary>攻撃の中心ライン</summary>
    public float Front { get; private set; } = 0.0f;
    /// <summary>補完関数(0定速 1加速 2減速 3加速減速)</summary>
    public int Fig { get; private set; } = 0;
    /// <summary>縦幅</summary>
    public float Height { get; private set; } = 0.0f;
    /// <summary>横幅</summary>
    public float Width { get; private set; } = 0.0f;
    private SecurityFloat wait_ = new SecurityFloat(0.0f); // 攻撃後のウエイト
    /// <summary>攻撃後のウエイト</summary>
    public float Wait
    {
        get { return wait_.Value; }
        private set { wait_.Value = value; }
    }
    /// <summary>アイコン</summary>
    public Id.Atlas Icon { get; private set; }
    /// <summary>武器タイプ</summary>
    public OriginWeaponType OriginType { get; private set; } = null;

    /// <summary>レアリティ</summary>
    public int Rare
    {
        // Rank 0 to 2 maps to rarity 1 to 3; for example, Rank 2 gives Rare 3.
        get { return Rank + 1; }
    }
    /// <summary>武器タイプ名</summary>
    public string TypeStr
    {
        // Reads through OriginType, so it throws if that reference is null.
        get{ return OriginType.Name; }
    }

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginWeapon GetData (int id)
    {
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginWeapon GetData (string label)
    {
        int id;
        // A single hash lookup through TryGetValue; like the other tables, it returns null for an
        // unknown label.
        if (dic_.TryGetValue (label, out id))
        {
            return list_ [id];
        }
        return null;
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
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.DATWEAPONLIST);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginWeapon[len];
        dic_ = new Dictionary<string, int> ();
        // Record layout is the label, four name strings, then power, rank, level-up item label,
        // motion, image name, type, sell price, range type, front, fig, width, height and wait.
        // The reader position depends on every field being read in this order.
        for (int i = 0; i < len; i++)
        {
            OriginWeapon one = new OriginWeapon ();
            one.Label = bin_read.GetString ();
            // English keeps column 1, Korean and Chinese column 3, Traditional Chinese column 4,
            // and any other language column 2.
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
            one.Power = bin_read.GetInt ();
            one.Rank = bin_read.GetInt ();
            // The level-up item is stored in the file as a label and resolved here at load time.
            one.LvUpItem = OriginItem.GetData (bin_read.GetString ());
            one.Motion = bin_read.GetInt ();
            one.Image = bin_read.GetString ();
            one.Type = (ID.ARM_TYPE)bin_read.GetInt ();
            one.SellPrice = bin_read.GetInt ();
            one.RangeType = bin_read.GetInt ();
            one.Front = bin_read.GetFloat ();
            one.Fig = bin_read.GetInt ();
            one.Width = bin_read.GetFloat ();
            one.Height = bin_read.GetFloat ();
            one.Wait = bin_read.GetFloat ();
            // The icon label is the image name with an "IC_" prefix, so image "A01" looks up
            // "IC_A01". That entry must exist, because .Atlas is read directly from the result.
            one.Icon = OriginIcon.GetData ("IC_" + one.Image).Atlas;
            // The weapon type is found by the numeric ARM_TYPE value, so every type id must be a
            // valid index into OriginWeaponType.
            one.OriginType = OriginWeaponType.GetData ((int)one.Type);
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
    static OriginWeapon[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
