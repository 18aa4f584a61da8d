/*
 * Loads the skill table from a binary asset into a static array and a label index, and resolves
 * each skill's element and effect records while reading. Init calls OriginElement.GetData and
 * OriginSkillEffect.GetData, so both of those tables must be loaded first. Power, Start and
 * Duration are held in SecurityInt and SecurityFloat wrappers behind plain properties. Label
 * lookups return null or -1 when the label is missing, and index lookups have no range check.
 */
using System.Collections.Generic;

/// <summary>
/// チャンプスキル
/// </summary>
public class OriginSkill
{
    /// <summary>ID名</summary>
    public string Label { get; private set; } = null;
    /// <summary>名前</summary>
    public string Name { get; private set; } = null;
    /// <summary>解説</summary>
    public string Text { get; private set; } = null;
    /// <summary>ノーマル、スペシャル、ウルトラ</summary>
    public int Rank { get; private set; } = 0;
    /// <summary>対応職業タイプ(0ですべて)</summary>
    public int Job { get; private set; } = 0;
    /// <summary>対応属性タイプ(0ですべて)</summary>
    public int Element { get; private set; } = 0;
    /// <summary>対応属性の名前</summary>
    public OriginElement OriginElement { get; private set; } = null;
    /// <summary>エフェクトデータ</summary>
    public OriginSkillEffect Effect { get; private set; } = null;
    /// <summary>スキルタイプ(攻撃、回復)</summary>
    public ID.SKILL_TYPE SkillType { get; private set; }
    /// <summary>
    /// Power, Start and Duration are stored only in these wrappers and read or written through the
    /// properties below, so callers always see plain int and float values.
    /// </summary>
    private SecurityInt power_ = new SecurityInt(0); // 攻撃力、回復力(HPに加算される値)
    /// <summary>攻撃力、回復力(HPに加えられる値)</summary>
    public int Power
    {
        get { return power_.Value; }
        private set { power_.Value = value; }
    }
    private SecurityFloat start_ = new SecurityFloat(0.0f); // 開始時間
    /// <summary>開始時間</summary>
    public float Start
    {
        get { return start_.Value; }
        private set { start_.Value = value; }
    }
    private SecurityFloat duration_ = new SecurityFloat(0.0f); // 継続時間
    /// <summary>継続時間</summary>
    public float Duration
    {
        get { return duration_.Value; }
        private set { duration_.Value = value; }
    }

    /// <summary>インデックスからデータを取得する</summary>
    public static OriginSkill GetData (int id)
    {
        // There is no range check: id must be between 0 and Count-1, and Init must already have
        // run.
        return list_ [id];
    }
    /// <summary>ラベルからデータを取得する</summary>
    public static OriginSkill GetData (string label)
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
        Garrimex.BinaryReader bin_read = Loader.Bytes.Load (Id.Bytes.CHRSKILLLIST);
        // Skips the shared file header; the int that follows is the record count.
        bin_read.Pos = OriginData.BYTES_HEADER;
        int len = bin_read.GetInt ();
        list_ = new OriginSkill[len];
        dic_ = new Dictionary<string, int> ();
        // Record layout is the label, two groups of four language strings (names, then
        // descriptions), then Rank, Job, Element, effect index, skill type and Power as ints, then
        // Start and Duration as floats. Every field is read in this order, even when it is
        // discarded.
        for (int i = 0; i < len; i++)
        {
            OriginSkill one = new OriginSkill ();
            one.Label = bin_read.GetString ();
            // One column is kept from each group: English takes column 1, Korean and Chinese
            // column 3, Traditional Chinese column 4, and any other language column 2. For
            // example, for Korean, Name is the 3rd string after the label and Text the 7th.
            switch (CommonData.Language)
            {
                case UnityEngine.SystemLanguage.English:
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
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
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    bin_read.GetString ();
                    break;
                case UnityEngine.SystemLanguage.ChineseTraditional:
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    break;
                default:
                    bin_read.GetString ();
                    one.Name = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    one.Text = bin_read.GetString ();
                    bin_read.GetString ();
                    bin_read.GetString ();
                    break;
            }
            one.Rank = bin_read.GetInt ();
            one.Job = bin_read.GetInt ();
            one.Element = bin_read.GetInt ();
            // The element and effect ids are resolved at load time through the other tables' index
            // lookups, so those tables must already hold valid entries for every id used here.
            one.OriginElement = OriginElement.GetData (one.Element);
            one.Effect = OriginSkillEffect.GetData (bin_read.GetInt ());
            one.SkillType = (ID.SKILL_TYPE)bin_read.GetInt ();
            one.Power = bin_read.GetInt ();
            one.Start = bin_read.GetFloat ();
            one.Duration = bin_read.GetFloat ();
            list_ [i] = one;
            // A repeated label keeps its first index, so GetData(label) returns the earliest
            // record, while a later duplicate can still be reached by index.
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
    static OriginSkill[] list_; // データ配列
    static Dictionary<string, int> dic_; // ラベル→配列の添え字
}
