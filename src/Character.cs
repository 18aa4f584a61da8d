/*
 * Drives one battle unit as a per-frame state machine in Update. The public methods BattleStart,
 * Victory, Withdrawal, ChangeWeapon, ChangeHead, StartNormalAttack and StartSkill only raise flags
 * in command_, and the IDLE state reads them. A unit enters through INIT, PARTICIPATE, START_POS
 * and BATTLE_START into IDLE. From IDLE it hands attacks to AttackProcess objects and returns to
 * IDLE when they finish, or goes through DEAD and EXTINCTION when HP runs out. Create, StartFloor
 * and Reset prepare the unit for a floor, and Delete releases it. Virtual hooks let subclasses set
 * position, motions and the timing of each phase.
 */
using UnityEngine;

public class Character : SpineObject
{
    /// <summary>
    /// Limit in seconds on a derived class's participate walk; CharacterHero compares
    /// participate_time_ against it.
    /// </summary>
    protected const float PARTICIPATE_MAX_TIME = 1.5f;

    private Collider2d coll_body_;
    private Collider2d coll_atk_;
    private Collider2d coll_skill_;
    /// <summary>
    /// Prefab the current spine was built from; on CHANGE_WEAPON it is compared with Chara.Prefab
    /// to decide whether the spine must be rebuilt.
    /// </summary>
    private Id.Prefab prefab_id_;
    /// <summary>
    /// attach_ and old_weapon_ let AttachWeapon touch the spine only when weapon presence or weapon
    /// image changes.
    /// </summary>
    private bool attach_;
    private string old_weapon_;
    private AttackProcess.Base skill_process_;
    private AttackProcess.Base normal_process_;
    /// <summary>
    /// True while the unit is turned around for an ATTACK_03 attack; Flip must be called again to
    /// restore facing when the attack ends, on death or in Reset.
    /// </summary>
    private bool flip_attack_;
    /// <summary>
    /// Seconds spent in PARTICIPATE; INIT sets it to zero.
    /// </summary>
    protected float participate_time_;

    /// <summary>
    /// The three colliders are bound to this unit but stay unconfigured until SetCollider and
    /// SetWeapon run in INIT.
    /// </summary>
    public Character(float size) : base(size)
    {
        coll_body_ = new Collider2d(this);
        coll_atk_ = new Collider2d(this);
        coll_skill_ = new Collider2d(this);
    }

    public Quaternion RotationDir = Quaternion.identity;   // 回転値
    public bool Active { get; private set; }

    public CharaData Chara { get; protected set; }
    public Ai Ai { get; protected set; }

    public Collider2d CollAttack { get { return coll_atk_; } }
    public Collider2d CollBody { get { return coll_body_; } }
    public Collider2d CollSkill { get { return coll_skill_; } }

    public Character[] Friend { get; protected set; }
    public Character[] Other { get; protected set; }

    public int UnitId { get { return id_; } }
    /// <summary>
    /// Hp is 0 and HpMax is 1 while Chara is null.
    /// </summary>
    public int Hp { get { return Chara != null ? Chara.Hp : 0; } }
    public int HpMax { get { return Chara != null ? Chara.HpMax : 1; } }
    public bool IsDead { get; private set; }
    public bool Playing { get; private set; }
    public bool IsStartPos { get; private set; }
    public bool IsWithdrawal { get; protected set; }
    public bool IsEndVictoryState { get; protected set; }
    public bool IsNormalAttack { get; protected set; }
    public bool IsSkillAttack { get; protected set; }


    public enum State
    {
        NONE = -1,   // なし
        AUTO_ENTRY,  // オート侵入
        INIT, // 初期化
        PARTICIPATE,  // 参戦
        START_POS,   // 開始位置
        BATTLE_START,    // バトル開始
        IDLE,   // 攻撃待機
        WEAPON,   // 武器生成
        NORMAL_PROCESS,  // 通常攻撃プロセス
        SKILL_PROCESS,  // 大技プロセス
        WITHDRAWAL,  // 撤退
        VICTORY,  // 勝利
        DEAD,   // 死亡
        EXTINCTION,     // 霧散
    }

    protected State state_ = State.NONE;
    protected int id_ = -1;

    protected enum Cmd
    {
        NONE = -1,
        WITHDRAWAL,  // 撤退
        BATTLE_START,  // 開始
        BATTLE_VICTORY,  // 勝利
        CHANGE_WEAPON,  // 武器交換
        CHANGE_HEAD,  // 頭バレット
        IDLE,  // 待機
        DEAD,   // 死亡
        ATTACK_01, // 通常攻撃
        ATTACK_02, // 通常攻撃
        ATTACK_03, // 通常攻撃

        MAX,
    }

    /// <summary>
    /// One flag per Cmd value, indexed by (int)Cmd and sized by Cmd.MAX; IDLE clears a flag as it
    /// acts on it.
    /// </summary>
    protected bool[] command_ = new bool[(int)Cmd.MAX];


    public void OnDestroy()
    {
        Delete();
    }

    // 生成
    public virtual void Create(int id)
    {
        id_ = id;
        Reset();
        if (InGame.Playing)
        {
            state_ = State.AUTO_ENTRY;
        }
        InitPos();
        Active = true;

    }

    // 削除
    public virtual void Delete()
    {
        if (skill_process_ != null)
        {
            skill_process_.Delete();
            skill_process_ = null;
        }
        if (normal_process_ != null)
        {
            normal_process_.Delete();
            normal_process_ = null;
        }
        Active = false;
        id_ = -1;
    }


    // キャラを作成
    protected virtual void CreateSpineChara(HeroData hero_data = null)
    {
        // Recorded here so the IDLE weapon branch can detect a prefab change; attach_ is cleared
        // so the next AttachWeapon re-applies the weapon to the new spine.
        prefab_id_ = Chara.Prefab;
        CreateSpine(prefab_id_, Chara.Color, Chara.Color2, hero_data);
        attach_ = false;
    }


    // 次のフロアを開始
    public void StartFloor()
    {
        // Does nothing until the unit is Ready. A dead unit is hidden and flagged IsStartPos at
        // once with state left at NONE, while a live unit starts the entry sequence from INIT.
        if (Ready)
        {
            // クリア
            Reset();
            InitPos();

            if (IsDead)
            {
                IsStartPos = true;
                spine_.Visible = false;
            }
            else
            {
                state_ = State.INIT;
            }
        }
    }


    // フロア交換
    public override void ChangeFloor()
    {
        // Processes are only stopped, not deleted, so they can be started again.
        if (skill_process_ != null)
        {
            skill_process_.Stop();
        }
        if (normal_process_ != null)
        {
            normal_process_.Stop();
        }
    }


    // バトルスタート
    public void BattleStart()
    {
        command_[(int)Cmd.BATTLE_START] = true;
    }


    // 勝利
    public void Victory()
    {
        command_[(int)Cmd.BATTLE_VICTORY] = true;
    }


    // 撤退
    public void Withdrawal()
    {
        // A dead unit only clears IsWithdrawal; a live one sets the flag and queues the command
        // that IDLE turns into the WITHDRAWAL state.
        if (IsDead == false)
        {
            IsWithdrawal = true;
            command_[(int)Cmd.WITHDRAWAL] = true;
            return;
        }
        IsWithdrawal = false;
    }


    // ひっくり返す（実際に画像を反転するのでなく、仮想のもの）
    public void VirtualFlip()
    {
        // Reverses Front without changing the spine scale, then sets the attack collider from the
        // weapon again, as Flip does.
        Front = -Front;
        coll_atk_.Set(Chara.Weapon != null ? Chara.Weapon.Origin : null);
    }


    // リセット
    public void Reset()
    {
        // Clears per-battle flags and pending commands and stops both processes. IsDead and
        // visibility follow current HP, for example Hp 0 gives dead and hidden. State returns to
        // NONE.
        Ai.Reset();

        if (Hp <= 0)
        {
            IsDead = true;
            Visible = false;
        }
        else
        {
            IsDead = false;
            Visible = true;
        }
        Playing = false;
        IsWithdrawal = false;
        IsStartPos = false;
        IsEndVictoryState = false;
        IsNormalAttack = false;
        IsSkillAttack = false;

        if (skill_process_ != null)
        {
            skill_process_.Stop();
        }
        if (normal_process_ != null)
        {
            normal_process_.Stop();
        }

        for (int i = 0; i < command_.Length; ++i)
        {
            // A pending weapon change survives a reset, so it is acted on once the unit reaches
            // IDLE again.
            if (i == (int)Cmd.CHANGE_WEAPON)
            {
                continue;
            }
            command_[i] = false;
        }
        // Undoes the turn of an ATTACK_03 attack that was cut short.
        if (flip_attack_)
        {
            Flip();
            flip_attack_ = false;
        }


        state_ = State.NONE;

    }

    // 初期位置
    protected virtual void InitPos()
    {
    }

    // 当り判定設定
    protected void SetCollider()
    {
        // Called in INIT right after SetWeapon; the skill collider is taken from
        // Chara.Skill.Effect.
        coll_body_.SetBody();
        coll_skill_.Set(Chara.Skill.Effect);
    }

    protected virtual void AttachWeapon()
    {
        // Covers three cases. If weapon presence changed, it attaches or removes the weapon. If
        // still armed but the image differs, it re-attaches. Otherwise it does nothing. Example:
        // armed with image A, then armed with image B: attach_ equals attach, old_weapon_ A
        // differs from B, so B is attached.
        bool attach = Chara.Weapon != null;
        if (attach_ != attach)
        {
            attach_ = attach;
            if (attach_)
            {
                old_weapon_ = Chara.Weapon.Origin.Image;
                spine_.SetAttachment(Chara.Weapon.Origin.Image, Chara.Weapon.Origin.Image);
            }
            else
            {
                old_weapon_ = string.Empty;
                spine_.SubWeaponAttachment();
            }
        }
        else if (attach)
        {
            if (old_weapon_ != Chara.Weapon.Origin.Image)
            {
                attach_ = attach;
                old_weapon_ = Chara.Weapon.Origin.Image;
                spine_.SetAttachment(Chara.Weapon.Origin.Image, Chara.Weapon.Origin.Image);
            }
        }
    }


    private void SetWeapon()
    {
        // Sets the weapon visual and attack collider (null when unarmed) and resets the AI, then
        // replaces the normal attack process with a new one created for this unit.
        AttachWeapon();
        coll_atk_.Set(Chara.Weapon != null ? Chara.Weapon.Origin : null);
        Ai.Reset();
        if (normal_process_ != null)
        {
            normal_process_.Stop();
            normal_process_.Delete();
        }
        normal_process_ = AttackProcess.System.CreateNormal(this);
    }


    // 通常攻撃開始
    public void StartNormalAttack(bool flip = false)
    {

        // A flipped request uses ATTACK_03, which turns the unit before attacking and turns it
        // back when the attack ends.
        if (flip)
        {
            command_[(int)Cmd.ATTACK_03] = true;
        }
        else
        {
            command_[(int)Cmd.ATTACK_01] = true;
        }
    }


    // スキル
    public void StartSkill()
    {
        command_[(int)Cmd.ATTACK_02] = true;
    }


    // ダメージ
    public virtual void Damage(int attacker, bool skill = false)
    {
        // Damage and Heal do nothing here; subclasses apply HP changes.
        ;
    }

    // 回復
    public virtual void Heal(int healadd, bool skill = false)
    {
        ;
    }


    // 武器交換開始
    public void ChangeWeapon()
    {
        command_[(int)Cmd.CHANGE_WEAPON] = true;
    }


    // 頭変更開始
    public void ChangeHead()
    {
        command_[(int)Cmd.CHANGE_HEAD] = true;
    }


    public void ChangeSpineTimeScale(float time_scale)
    {
        // Ignored while no spine exists.
        if (spine_ == null)
        {
            return;
        }
        spine_.TimeScale = time_scale;
    }

    // **** モーションに関わる部分 **** //
    protected virtual void InitMotion()
    {
        ;
    }

    protected virtual bool UpdateParticipate()
    {
        // Returning true ends PARTICIPATE; the base version finishes on the first frame.
        return true;
    }


    protected virtual bool UpdateBattleStart()
    {
        // Returning true moves BATTLE_START into IDLE with Playing set.
        return true;
    }

    protected virtual void MotionBattleStart()
    {
        spine_.SetMotion(ID.MOTION.CHANGE, false);    // baseトラックのchangeモーションを流す
        // Starts the non-looping change motion with its track time moved forward to one third.
        spine_.TrackTime = 1.0f / 3.0f;
    }


    protected virtual void MotionIdle(bool loop)
    {
        spine_.SetMotion(ID.MOTION.IDLE, loop);
    }


    protected virtual void MotionDead()
    {
        spine_.SetMotion(ID.MOTION.DEAD, false);
    }

    protected virtual void MotionFan(bool loop)
    {
        spine_.SetMotion(ID.MOTION.FAN, loop);
    }


    protected virtual void MotionChange()
    {
        spine_.SetMotion(ID.MOTION.CHANGE, false);
    }


    protected virtual void MotionWalk(bool loop)
    {
        spine_.SetMotion(ID.MOTION.WALK, loop);
    }


    public virtual void MotionAttack()
    {
        spine_.SetMotion(ID.MOTION.ATTACK_01, false);
    }


    public virtual void MotionSkill()
    {
        spine_.SetMotion(ID.MOTION.ATTACK_02, false);
    }


    protected virtual void MotionVictory()
    {
    }

    protected virtual bool CheckVictoryComplete()
    {
        // Returning true ends VICTORY; the base version finishes at once.
        return true;
    }


    protected virtual bool UpdateExtinction()
    {
        // EXTINCTION waits until this returns true.
        return spine_.IsEndExtinction;
    }


    // 死亡
    protected virtual void Dead()
    {
        // DEAD waits for the end of the motion started here before starting extinction.
        Playing = false;
        MotionDead();
    }

    // コマンドリセット
    protected void CommandReset()
    {
        ;
    }


    // HP等表示
    protected override void Disp()
    {
        if (Hp > 0)
        {
            Vector3 pos = spine_.GameObject.transform.localPosition;
            // IN_GAME_CAMERA_Y is the offset added to the sprite's local y to place the HP gauge
            // above the body. Units with no HP show no gauge.
            HpGauge.Disp(pos.x, pos.y + Config.IN_GAME_CAMERA_Y, Hp, HpMax);
        }
    }



    protected override void Update()
    {
        // Each case does at most one state change per call, so the entry sequence takes several
        // frames even when every hook returns true at once.
        switch (state_)
        {
            case State.AUTO_ENTRY:
                StartFloor();
                break;
            case State.INIT:
                // INIT waits until the spine has loaded.
                if (spine_.Ready == false)
                {
                    break;
                }
                // The skill process is created once and reused across floors, while SetWeapon
                // rebuilds the normal process every time.
                if (skill_process_ == null)
                {
                    skill_process_ = AttackProcess.System.CreateSkill(this);
                }
                SetWeapon();
                SetCollider();
                spine_.Visible = true;
                // Mirrors the spine horizontally by Front, so a Front of -1 faces left.
                spine_.Scale = new Vector3(Front, 1.0f, 1.0f);
                InitMotion();
                participate_time_ = 0;
                state_ = State.PARTICIPATE;
                break;
            case State.PARTICIPATE:
                spine_.Scale = new Vector3(Front, 1.0f, 1.0f);
                if (UpdateParticipate() == false)
                {
                    break;
                }
                IsStartPos = true;
                state_ = State.START_POS;
                break;

            case State.START_POS:
                // START_POS holds until the game is playing.
                if (InGame.Playing == false)
                {
                    break;
                }
                MotionBattleStart();
                state_ = State.BATTLE_START;
                break;

            case State.BATTLE_START:
                if (UpdateBattleStart() == false)
                {
                    break;
                }
                Playing = true;
                MotionWalk(true);
                state_ = State.IDLE;
                break;

            // 攻撃待機中
            case State.IDLE:
                // A pause freezes IDLE, including AI updates.
                if (InGame.Pause)
                {
                    break;
                }
                // The branches are tried in a fixed priority: death, weapon, head, withdrawal,
                // victory, normal attack, skill, then AI. Only one runs per frame, so commands
                // raised together are handled on later frames.
                if (Hp <= 0)
                {
                    Dead();
                    state_ = State.DEAD;
                }
                else if (command_[(int)Cmd.CHANGE_WEAPON])
                {
                    command_[(int)Cmd.CHANGE_WEAPON] = false;
                    // The spine is rebuilt only when the prefab changed; otherwise only the weapon
                    // is set again. If the prefab is not loaded yet, WEAPON polls it.
                    if (prefab_id_ != Chara.Prefab)
                    {
                        prefab_id_ = Chara.Prefab;
                        Garrimex.Prefab prefab = Loader.Prefab.LoadAsync(prefab_id_);
                        if (prefab.Ready)
                        {
                            DeleteSpine();
                            CreateSpineChara();
                            SetWeapon();
                            MotionWalk(true);
                        }
                        else
                        {
                            state_ = State.WEAPON;
                        }
                    }
                    else
                    {
                        SetWeapon();
                    }
                }
                else if (command_[(int)Cmd.CHANGE_HEAD])
                {
                    // Unlike a weapon change, a head change rebuilds the spine even when the
                    // prefab id is unchanged.
                    command_[(int)Cmd.CHANGE_HEAD] = false;
                    prefab_id_ = Chara.Prefab;
                    Garrimex.Prefab prefab = Loader.Prefab.LoadAsync(prefab_id_);
                    if (prefab.Ready)
                    {
                        DeleteSpine();
                        CreateSpineChara();
                        SetWeapon();
                        MotionWalk(true);
                    }
                    else
                    {
                        state_ = State.WEAPON;
                    }
                }
                else if (command_[(int)Cmd.WITHDRAWAL])
                {
                    command_[(int)Cmd.WITHDRAWAL] = false;
                    Playing = false;
                    // The spine is turned away with -Front while Front itself stays the same;
                    // WITHDRAWAL then moves against Front.
                    spine_.Scale = new Vector3(-Front, 1.0f, 1.0f);
                    state_ = State.WITHDRAWAL;
                }
                else if (command_[(int)Cmd.BATTLE_VICTORY])
                {
                    command_[(int)Cmd.BATTLE_VICTORY] = false;
                    MotionVictory();
                    state_ = State.VICTORY;
                }
                else if (command_[(int)Cmd.ATTACK_01] || command_[(int)Cmd.ATTACK_03])
                {
                    // When both attack flags are set, ATTACK_03 is taken first and ATTACK_01 waits
                    // for a later frame.
                    if (command_[(int)Cmd.ATTACK_03])
                    {
                        command_[(int)Cmd.ATTACK_03] = false;
                        Flip();
                        flip_attack_ = true;
                    }
                    else
                    {
                        command_[(int)Cmd.ATTACK_01] = false;
                    }
                    // With no AI target the command is used up and no attack starts; flip_attack_
                    // stays set, so the turn is undone at the next attack end or Reset.
                    if (Ai.Target == null)
                    {
                        return;
                    }
                    IsNormalAttack = true;
                    normal_process_.Start();
                    state_ = State.NORMAL_PROCESS;
                }
                else if (command_[(int)Cmd.ATTACK_02])
                {
                    command_[(int)Cmd.ATTACK_02] = false;
                    IsSkillAttack = true;
                    skill_process_.Start();
                    state_ = State.SKILL_PROCESS;
                }
                else
                {
                    Ai.Update();
                }
                break;
            case State.WEAPON:
                {
                    // Polls the load every frame; once it is ready the spine is rebuilt and the
                    // unit goes back to IDLE.
                    Garrimex.Prefab prefab = Loader.Prefab.LoadAsync(prefab_id_);
                    if (prefab.Ready)
                    {
                        spine_.Destroy();
                        CreateSpineChara();
                        SetWeapon();
                        MotionWalk(true);
                        state_ = State.IDLE;
                    }
                }
                break;
            case State.NORMAL_PROCESS:
                // Death during an attack undoes any ATTACK_03 turn and stops the process before
                // the death motion.
                if (Hp <= 0)
                {
                    if (flip_attack_)
                    {
                        Flip();
                        flip_attack_ = false;
                    }
                    IsNormalAttack = false;
                    normal_process_.Stop();
                    Dead();
                    state_ = State.DEAD;
                }
                else
                {
                    normal_process_.Update();
                    // When the process reports Done, facing is restored, walking resumes and the
                    // unit returns to IDLE.
                    if (normal_process_.Done)
                    {
                        if (flip_attack_)
                        {
                            Flip();
                            flip_attack_ = false;
                        }
                        IsNormalAttack = false;
                        MotionWalk(true);
                        state_ = State.IDLE;
                    }
                }
                break;

            case State.SKILL_PROCESS:
                // Death during a skill stops the skill process before the death motion.
                if (Hp <= 0)
                {
                    IsSkillAttack = false;
                    skill_process_.Stop();
                    Dead();
                    state_ = State.DEAD;
                }
                else
                {
                    skill_process_.Update();
                    if (skill_process_.Done)
                    {
                        IsSkillAttack = false;
                        MotionWalk(true);
                        state_ = State.IDLE;
                    }
                }
                break;


            // 撤退中
            case State.WITHDRAWAL:
                if (InCamera)
                {
                    // Withdraws away from Front at WITHDRAWAL_SPEED units per second until the unit
                    // leaves the camera. The state stays WITHDRAWAL after that; only IsWithdrawal is
                    // cleared.
                    WorldPos.x -= Config.WITHDRAWAL_SPEED * Front * UnityEngine.Time.deltaTime;
                }
                else
                {
                    {
                        IsWithdrawal = false;
                    }
                }
                break;
            case State.VICTORY:
                // When the victory motion completes, the unit parks in NONE with IsEndVictoryState
                // set.
                if (CheckVictoryComplete() == false)
                {
                    break;
                }
                IsEndVictoryState = true;
                state_ = State.NONE;
                break;

            // 死亡
            case State.DEAD:
                // Waits for the death motion to finish, then starts the spine's extinction.
                if (spine_.IsEndAnimation == false)
                {
                    break;
                }
                spine_.Extinction();
                state_ = State.EXTINCTION;
                break;
            case State.EXTINCTION:
                if (UpdateExtinction() == false)
                {
                    break;
                }
                // The unit ends in NONE, dead and hidden.
                IsWithdrawal = false;
                IsDead = true;
                Visible = false;
                state_ = State.NONE;
                break;
        }
    }

    // キャラを反転させる
    protected void Flip()
    {
        // Turns the spine and sets the attack collider again; a second call restores the original
        // facing.
        Front = -Front;
        spine_.Scale = new Vector3(Front, 1, 1);
        coll_atk_.Set(Chara.Weapon != null ? Chara.Weapon.Origin : null);
    }


}
