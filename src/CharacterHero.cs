/// <summary>
/// Battle unit for a hero. It faces right, targets enemies, and loads its data by id when created.
/// On entry it is placed left of the field and walks right during PARTICIPATE until it reaches a
/// target x or 1.5 seconds pass. Tapping queues a skill only while the hero has HP, at least one
/// skill crest is held, and no skill is already queued. Damage and healing are ignored while
/// withdrawing.
/// </summary>
public class CharacterHero : Character
{
    public const int HAVE_CHARACTER = 2;
    protected const float PARTICIPATE_SPEED = 300.0f;   // 参戦速度

    /// <summary>
    /// Target x for the participate walk; InitPos sets it and UpdateParticipate may recompute it.
    /// </summary>
    private float move_pos_;


    public CharacterHero() : base(Config.CHARA_DEFAULT_SIZE)
    {
        RotationDir = UnityEngine.Quaternion.identity;
        Friend = InGame.HeroList;
        Other = InGame.EnemyList;
        Ai = new Ai(this, 100.0f);
        Ai.NotTargetFront = Front;
    }


    public HeroData Hero { get; private set; }

    // キャラを生成する
    public override void Create(int id)
    {
        base.Create(id);
        Chara = Hero = HeroData.GetData(id);
        // Starts loading both origin prefabs; the IDLE change branches later check Ready on
        // LoadAsync results.
        Loader.Prefab.LoadAsync(Hero.Origin.Prefab1);
        Loader.Prefab.LoadAsync(Hero.Origin.Prefab2);
        CreateSpineChara();
    }

    protected override void CreateSpineChara(HeroData hero_data = null)
    {
        base.CreateSpineChara(Hero);
    }

    // 削除
    public override void Delete()
    {
        base.Delete();
        DeleteSpine();

        Hero = null;
        Chara = null;
    }


    /// <summary>
    /// タップ
    /// </summary>
    public override bool TapEnable
    {
        get
        {
            // Reading the ATTACK_02 flag stops a second tap from queuing another skill before IDLE
            // consumes the first.
            return Hp > 0 && CommonData.SkillCrest > 0 && !command_[(int)Cmd.ATTACK_02];
        }
    }

    public override void Tap()
    {
        StartSkill();
    }

    // ダメージ
    public override void Damage(int attacker, bool skill = false)
    {
        if (IsWithdrawal)
        {
            return;
        }
        EnemyData enemy = EnemyData.GetData(CommonData.Floor, attacker);
        int damage = GameCalc.DamageCalc(enemy, Hero, skill);
        if (damage > 0)
        {
            Hero.SubHp(damage);
        }

        // The hit sound plays even when damage is zero.
        SePlayer.Play(Id.Se.YOUTOBE_SE_15);
        DamageManager.Start(this, damage);
    }

    // 回復
    public override void Heal(int healadd, bool skill = false)
    {
        if (IsWithdrawal)
        {
            return;
        }
        Chara.AddHp(healadd);
        DamageManager.StartHeal(this, healadd);
    }



    // 初期位置
    protected override void InitPos()
    {
        // Random y between Size and RANGE_CHARA_Y − Size.
        // Mid-battle entry places the hero one screen-half and one Size behind the camera.
        WorldPos.y = UnityEngine.Random.Range(Size, Config.RANGE_CHARA_Y - Size);
        if (InGame.Playing)
        {
            // Mid-game entry places the hero left of the camera view.
            WorldPos.x = -SpineManager.Camera.x - 540.0f - Size;
        }
        else
        {
            // x ranges from Size − 405 to −Size, and move_pos_ is x + 405. With Size 50, x = −200
            // gives a walk target of 205.
            WorldPos.x = UnityEngine.Random.Range(Size, 405.0f - Size) - 405.0f;
        }

        foreach (Character ch in Friend)
        {
            if (ch.Ready && ch.Hp > 0 && ch != this)
            {
                Ai.CheckAiPos(ch);
            }
        }

        move_pos_ = WorldPos.x + 405.0f;
    }


    // 死亡
    protected override void Dead()
    {
        // The death counter goes up before the death motion starts.
        ++CommonData.DeadCount;
        base.Dead();
    }


    protected override void InitMotion()
    {
        MotionWalk(true);
    }


    protected override void MotionVictory()
    {
        MotionFan(false);
    }


    public override void MotionSkill()
    {
        spine_.SetMotion(ID.MOTION.ATTACK_02, false);
        // A crest is spent when the skill motion plays, not when the hero is tapped.
        --CommonData.SkillCrest;
        ++CommonData.UseSkill;
        QuestUnsentData.UpdateQuestCount("SKILL");
    }


    // 参戦
    protected override bool UpdateParticipate()
    {
        if (InGame.Playing)
        {
            // Mid-game the target follows the camera each frame; with Camera.x at 0 it is −270.
            move_pos_ = -SpineManager.Camera.x - 540.0f + 270.0f;
            if (WorldPos.x > move_pos_)
            {
                return true;
            }
        }
        else if (WorldPos.x > move_pos_)
        {
            return true;
        }

        // The walk stops after 1.5 seconds even short of the target; at 300 units per second that
        // is about 450 units.
        if (participate_time_ > PARTICIPATE_MAX_TIME)
        {
            return true;
        }
        participate_time_ += UnityEngine.Time.deltaTime;

        WorldPos.x += PARTICIPATE_SPEED * UnityEngine.Time.deltaTime;
        return false;
    }

    protected override bool UpdateBattleStart()
    {
        if (spine_.IsEndAnimation == false)
        {
            return false;
        }
        return true;
    }


    protected override bool CheckVictoryComplete()
    {
        if (spine_.IsEndAnimation == false)
        {
            return false;
        }
        return true;
    }
}
