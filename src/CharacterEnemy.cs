/*
 * Battle unit for an enemy. It faces left, targets heroes, and loads its data by current floor and
 * id when created. Damage records which hero hit last and may halve a hit by a guard roll. After
 * extinction it pays money, counts the kill, and may drop a treasure chest or a skill crest
 * depending on that last hero. Dropped crests go into one static list shared by every enemy, which
 * is cleared whenever any enemy is deleted or changes floor.
 */
using System.Collections.Generic;


public class CharacterEnemy : Character
{
    public const int CLASS_ID_LICH = 2;
    public const int CLASS_ID_DRAGON = 3;
    public const int CLASS_ID_GOLEM = 4;
        
    /// <summary>
    /// Last hero that hit this enemy; Drop rolls the chest and crest only when it is set.
    /// </summary>
    protected HeroData damage_hero_;

    // 落としたスキル宝石
    public static List<SkillCrest> SkillCrestList { get { return skill_crest_; } }
        
    public CharacterEnemy(float size = Config.CHARA_DEFAULT_SIZE) : base(size)
    {

        Front = -1.0f;
        RotationDir = Config.DEG_Y_180;
        // Friend and Other are InGame.EnemyList and InGame.HeroList.
        Friend = InGame.EnemyList;
        Other = InGame.HeroList;
        Ai = new Ai(this, 100.0f);
    }


    public EnemyData Enemy { get; private set; }


    // 生成
    public override void Create(int id)
    {

        // Base creation runs before Chara is assigned, then the spine is built from the loaded
        // data.
        base.Create(id);
        Chara = Enemy = EnemyData.GetData(CommonData.Floor, id_);

        // Only floor bosses get an automatic skill rate.
        if (Enemy.FloorBoss)
        {
            Ai.AutoUseSkillRate = Enemy.Origin.SkillRating;
        }
        CreateSpineChara();
    }


    // 削除
    public override void Delete()
    {
        base.Delete();
        DeleteSpine();

        Enemy = null;
        Chara = null;
        // ドロップ情報削除
        damage_hero_ = null;
        // The static crest list is shared, so deleting one enemy clears crests dropped by all.
        skill_crest_.Clear();
    }


    // フロア交換
    public override void ChangeFloor()
    {
        base.ChangeFloor();
        skill_crest_.Clear();
        Destroy();
    }


    // ダメージ
    public override void Damage(int attacker, bool skill = false)
    {
        // どのキャラから攻撃を受けたかを記録　死んだらここで記録したキャラに応じてドロップが生成される
        damage_hero_ = HeroData.GetData(attacker);

        int damage = GameCalc.DamageCalc(damage_hero_, Enemy ,skill);

        if (damage > 0.0f)
        {
            // ガード
            if (Enemy.Origin.GuardRating > UnityEngine.Random.value)
            {
                SePlayer.Play(Id.Se.YOUTOBE_SE_17);     // ガード
                damage >>= 1;   // 半分にする
            }
            else
            {
                SePlayer.Play(Id.Se.YOUTOBE_SE_15);     // 通常攻撃
            }
            Enemy.SubHp(damage);
        }
        else
        {
            // Zero or negative damage plays the guard sound and still shows the number, but leaves
            // HP unchanged.
            SePlayer.Play(Id.Se.YOUTOBE_SE_17);     // ガード
        }

        DamageManager.Start(this, damage);
    }


    protected override void InitPos()
    {
        float width = 540.0f;
        // Each id gets its own 540-wide band offset by one band: id 0 gives x from 640 to 1080,
        // and id 1 gives 1180 to 1620.
        float x = UnityEngine.Random.Range(width * id_ + 100 + width, (width * (id_ + 1)) + width);
        float y = UnityEngine.Random.Range(100.0f, 200.0f);
        WorldPos = new UnityEngine.Vector3(x, y, 0);
    }

    protected override void InitMotion()
    {
        MotionIdle(true);
    }



    protected override bool UpdateParticipate()
    {
        return true;
    }

    protected override bool UpdateBattleStart()
    {
        if (spine_.IsEndAnimation == false)
        {
            return false;
        }
        return true;
    }

    protected override void MotionBattleStart()
    {
        spine_.SetMotion(ID.MOTION.CHANGE, false);    // baseトラックのchangeモーションを流す
        spine_.TrackTime = 1.0f / 3.0f;
    }

    protected override bool UpdateExtinction()
    {

        // Drops and counters are handled once, when extinction ends.
        if (spine_.IsEndExtinction == false)
        {
            return false;
        }


        Drop();
        ++CommonData.Kill;
        QuestUnsentData.UpdateQuestCount(OriginEnemyType.GetData((int)Enemy.Origin.EnemyType).Label);
        return true;
    }


    private void Drop()
    {
        // コインとか
        int money = GameCalc.DropMoney(CommonData.Floor);
        // Money drops on every death; a chest is tried first, and a crest only when no chest
        // drops.
        CommonData.Money += money;
        UnsentData.DropMoney(money, CommonData.Floor);

        if (damage_hero_ != null)
        {
            // アイテム
            if (GameCalc.IsDrop(damage_hero_))
            {
                TreasureChest.Create(WorldPos, Enemy.OriginDropItem);
            }

            // スキルクレスト
            else if (GameCalc.IsSkillCrestDrop(damage_hero_))
            {
                skill_crest_.Add(SkillCrest.Create(WorldPos));
            }
        }
    }
    private static List<SkillCrest> skill_crest_ = new List<SkillCrest>();
}
