/*
 * Loads the attack-skill effect table from a binary asset into a static array and a label index.
 * OriginSkill.Init resolves its Effect field through GetData by index, so this table must be
 * loaded before it. Records are language-independent, and every field is read in one fixed order.
 * GetList hands out the backing array itself.
 */
using System.Collections.Generic;

/// <summary>
/// 攻撃スキルのエフェクトデータ
/// </summary>
public class OriginSkillEffect
{
    /// <summary>ID名</summary>
    public string Label { get; private set; } = null;
    /// <summary>名前</summary>
    public string Name { get; private set; } = null;
    /// <summary>範囲(0 前方扇 1 円)</summary>
    public int RangeType { get; private set; } = 0;
    /// <summary>移動量(負で後退)</summary>
    public float Front { get; private set; } = 0.0f;
    /// <summary>前進の関数(0定速 1加速 2減速 3加速減速)</summary>
    public int Fig { get; private set; } = 0;
    /// <summary>横幅(前方扇場合中心線から端まで)</summary>
    public float Width { get; private set; } = 0.0f;
    /// <summary>縦幅</summary>
    public float Height { get; private set; } = 0.0f;
    /// <summary>扇の時は未使用</summary>
    public int Info { get; private set; } = 0;
    /// <summary>効果音</summary>
    public Id.Se Se { get; private set; }
    /// <summary>効果音再生タイミング(負で再生しない)</summary>
    public float SeTime { get; private set; } = 0.0f;
    /// <summary>エフェクトオブジェクト</summary>
    public Id.Prefab Prefab1 { get; private set; }
    /// <summary>エフェクトオブジェクト(バックアップ)</summary>
    public Id.Prefab Prefab2 { get; private set; }

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginSkillEffect GetData (int id)
    {
        // There is no range check: id must be between 0 and Count-1.
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginSkillEffect GetData (string label)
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
    public static OriginSkillEffect[] GetList ()
    {
        // Returns the live array, not a copy, so callers share the same elements; it is null
        // before Init and after OnDestroy.
        return list_;
    }
    /// <summary>初期化</summary>
    public static void Init ()
    {
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.EFFSKILLLIST);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginSkillEffect[len];
        dic_ = new Dictionary<string, int> ();
        for (int i = 0; i < len; i++)
        {
            OriginSkillEffect one = new OriginSkillEffect ();
            // Field order must match the file: label, name, range type, front, fig, width, height,
            // info, sound id, sound time and two prefab ids.
            one.Label = bin_read.GetString ();
            one.Name = bin_read.GetString ();
            one.RangeType = bin_read.GetInt ();
            one.Front = bin_read.GetFloat ();
            one.Fig = bin_read.GetInt ();
            one.Width = bin_read.GetFloat ();
            one.Height = bin_read.GetFloat ();
            one.Info = bin_read.GetInt ();
            // The int is cast to the enum without a check that the value is defined.
            one.Se = (Id.Se)bin_read.GetInt ();
            one.SeTime = bin_read.GetFloat ();
            one.Prefab1 = (Id.Prefab)bin_read.GetInt ();
            one.Prefab2 = (Id.Prefab)bin_read.GetInt ();
            list_ [i] = one;
            // A repeated label keeps its first index, so a later duplicate is reachable only by
            // index.
            if (!dic_.ContainsKey (one.Label))
            {
                dic_.Add (one.Label, i);
            }
        }
    }
    /// <summary>削除</summary>
    public static void OnDestroy ()
    {
        // After this, GetList returns null, and Count and the lookups throw until Init runs again.
        list_ = null;
        dic_?.Clear ();
        dic_ = null;
    }
    static OriginSkillEffect[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
