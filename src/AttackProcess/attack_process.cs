using UnityEngine;

namespace AttackProcess
{
	// 基本.
	public class Base
	{
		/// <summary>
		/// Set by each subclass when its action is over.
		/// </summary>
		public bool Done{get;protected set;}
		protected Character owner_;
		protected bool hit_;
		protected float hit_time_;
		//コンストラクタ.
		protected Base(Character owner){
			//オーナー.
			owner_=owner;
			//終了.
			Done=false;
		}
		//破棄.
		public virtual void Delete(){}
		//開始.
		public virtual void Start(){}
		//止める.
		public virtual void Stop(){}
		//更新.
		public virtual void Update(){}
		//攻撃ヒット時の必殺技処理.
		public virtual void Apply(){}
	}
	//弓.
	public class Bow : Base
	{
		/// <summary>
		/// Owned by this Bow, and released by Delete.
		/// </summary>
		protected Arrow arrow_;
		//コンストラクタ.
		public Bow(Character owner) : base(owner){
			//矢の生成.
			arrow_=Arrow.Create(owner);
		}
		//破棄.
		public override void Delete(){
			//矢があるなら.
			if(null!=arrow_){
				//破棄.
				arrow_.Destroy();
				//無効にする.
				arrow_=null;
			}
		}
		//開始.
		public override void Start(){
			//モーション.
			owner_.MotionAttack();
			//射出.
			arrow_.Shoot(owner_.Ai.Target);
			//始まり.
			Done=false;
		}
		//止める.
		public override void Stop(){
			//矢.
			arrow_.Stop();
		}
		//更新.
		public override void Update(){
			//更新.
			arrow_.Update();
            //当たった.
            if (arrow_.Hit)
            {
				//必殺技効果.
				Apply();
				//終了.             
				Done=true;
			}
		}
		//攻撃.
		public override void Apply(){
			//ターゲット.
			Character target=owner_.Ai.Target;
			// Damage is applied to the target held at landing time, which may differ from the one
			// the arrow flew at.
			if(null!=target && 0<target.Hp){
				//ダメージ適用.
                target.Damage(owner_.UnitId,false);
			}
		}
	}
	//ヒール.
	public class Heal : Staff
	{
		//コンストラクタ.
		public Heal(Character owner) : base(owner,Id.Prefab.EFFECT_HEEL_SORO){}
		//開始.
		public override void Start(){
            //ターゲットを取得
			Character target=owner_.Ai.Target;
			// With no target the heal ends at once without a motion.
			if(null!=target){
				//基本.
				base.Start();
                //対象の方向.
				Vector3 hit_dir=target.WorldPos-owner_.WorldPos;
                //回復エフェクトの再生.
                effect_.Play(hit_dir);
			}else{
				//終了.
				Done=true;
			}
		}
		//更新
		public override void Update(){
            //ターゲットを取得
            Character target=owner_.Ai.Target;
			// The effect follows a moving target every frame.
			if(null!=target){
				//自分に対するエフェクトの位置取得.
				effect_.Position=target.WorldPos-owner_.WorldPos;
			}
			//基本.
			base.Update();
			//終了.
			if(Done){
				//行動リセット.
				owner_.Ai.Reset();
			}
		}
		//攻撃.
		public override void Apply(){ 
			//ターゲット.
			Character target=owner_.Ai.Target;
            //生きていたら.
            if (null!=target && 0<target.Hp){
                //HP回復.
				target.Heal(GameCalc.CalcHeal(owner_.Chara),false);
            }
		}
	}
	//魔法.
	public class Magic : Staff
	{
		//コンストラクタ.
		public Magic(Character owner) : base(owner,prefabs_[owner.Chara.OriginBase.Element]){}
		//開始.
		public override void Start(){
			//相手.
			Character target=owner_.Ai.Target;
			// With no target the magic ends at once without a motion, as the heal does.
			if(null==target){
				Done=true;
				return;
			}
			//基本.
			base.Start();
            // The direction is reversed when the target's ToString returns "CharacterHero", so the
            // effect aims the right way for each side.
            Vector3 hit_dir = (target.ToString() == "CharacterHero")
                ? (owner_.WorldPos - target.WorldPos) : (target.WorldPos - owner_.WorldPos);
            //方向を渡して魔法エフェクトの再生	作成するキャラによって通常魔法エフェクトが処理がちがう .
            effect_.Play(hit_dir);
		}
		//魔法エフェクト.
        //属性順.
        private static Id.Prefab[] prefabs_=new Id.Prefab[]{
				Id.Prefab.EFFECT_FIRE_SORO,
				Id.Prefab.EFFECT_THUNDER_SORO,
				Id.Prefab.EFFECT_ICE_SORO,
				Id.Prefab.EFFECT_SLASH_LINE,
				Id.Prefab.EFFECT_WIND_SORO,
				Id.Prefab.EFFECT_WATER_SORO,
				Id.Prefab.EFFECT_EARTH_SORO,
				Id.Prefab.EFFECT_BRIGHT_SORO,
				Id.Prefab.EFFECT_SHADOW_SORO,
			};
	}
	//通常攻撃.
	public class Normal : Base
	{
		//コンストラクタ.
		public Normal(Character owner) : base(owner){}
		//開始.
		public override void Start(){
			//モーション.
			owner_.MotionAttack();
			//当たっていない.
			hit_=false;
			//ヒット時間.
			hit_time_=OriginMotion.GetData(6).HitTime;
			//終了.
			Done=false;
		}
		//更新.
		public override void Update(){
			//当たっていないなら.
			if(!hit_){
				//攻撃ヒット時間がモーションの途中なら.
				if(owner_.Spine.AnimationTime>hit_time_){
					//ヒットした.
					hit_=true;
					//攻撃ヒット時に呼ばれる必殺技処理.
					Apply();
				}
			}else{
				//終了.
				if(owner_.Spine.IsEndAnimation){
					//終了.
					Done=true;
				}
			}
		}
		//攻撃ヒット時に呼ばれる必殺技処理.
		public override void Apply(){
			//ヒットターン.
			foreach(Character target in owner_.Other){
				//生存かつ.
				//カメラ内に入ってて.
				//コリジョンがあってたら.
				if(0<target.Hp && target.InCamera && owner_.CollAttack.Hit(target.CollBody,false)){
					//ダメージ.
                    target.Damage(owner_.UnitId,false);
				}
			}
		}
    }
	//スキル攻撃.
	public class SkillAttack : Base
	{
		protected Skill.Player skill_player_;
		protected float hit_start_;
		protected float hit_duration_;
		//コンストラクタ.
		public SkillAttack(Character owner) : base(owner){
			//スキル実体化.
			skill_player_=Skill.Player.Create(owner,owner.Chara.SkillEffect);
		}
		//破棄.
		public override void Delete(){
			//判定.
			if(null!=skill_player_){
				//破棄.
				skill_player_.Delete();
				//無効にする.
				skill_player_=null;
			}
		}
		//開始.
		public override void Start(){
			//キャラのスキルモーション開始.
			owner_.MotionSkill();
			//スキルを開始する.
			skill_player_.Play();
			//当たっていない.
			hit_=false;
			//ヒット時間を取得.
			hit_time_=0;
			//スキル開始時間を取得.
			hit_start_=owner_.Chara.Skill.Start;
			// hit_duration_ is an absolute end time, so the hit window runs from Start to Start
			// plus Duration of skill time.
			hit_duration_=hit_start_+owner_.Chara.Skill.Duration;
			//まだ終了していない.
			Done=false;
		}
		//止める.
		public override void Stop(){
			//スキル終了.
			skill_player_.Stop();
		}
		//更新.
		public override void Update(){
			//スキル更新.
			skill_player_.Update();
			//再生中.
			if(skill_player_.Playing){
				//開始時間を過ぎて(モーションはない)かつ,まだヒットしていない.
				if(skill_player_.Time>hit_start_ && !hit_ && skill_player_.Time<hit_duration_){
					//ヒットした.
					hit_=true;
					//攻撃ヒット時に呼ばれる必殺技処理.
					Apply();
				}
			}else{
				//終了.
				Done=true;
			}
		}
		//攻撃ヒット時に呼ばれる必殺技処理.
		public override void Apply(){
			//ヒットターン.
			foreach(Character target in owner_.Other){
				//生存かつ.
				//カメラ入っていて.
				//コリジョンがあってたら.
				if(0<target.Hp && target.InCamera && owner_.CollSkill.Hit(target.CollBody,false)){
					//スキルダメージ.
					target.Damage(owner_.UnitId,true);
				}
			}
		}
	}
	//スキル回復
	public class SkillHeal : SkillAttack
	{
		//コンストラクタ.
		public SkillHeal(Character owner) : base(owner){}
		//スキル生効果.
		public override void Apply(){
			//ヒットターン.
			foreach(Character target in owner_.Friend){
				// 生きてて
				//カメラ内なら.
				if(0<target.Hp && target.InCamera){
					// 回復.
                    target.Heal(GameCalc.CalcHeal(owner_.Chara), false);
                }
                    
            }
		}
	}
	//杖.
	public class Staff : Normal
	{
		/// <summary>
		/// Owned by this Staff, and released by Delete.
		/// </summary>
		protected Particle effect_;
		//コンストラクタ.
		public Staff(Character owner,Id.Prefab id) : base(owner){
			//エフェクト.
			effect_=new Particle(id,owner.Spine.GameObject,1,1000);
		}
		//破棄.
		public override void Delete(){
			//破棄.
			if(null!=effect_){
				//破棄.
				effect_.Delete();
				//無効 .
				effect_=null;
			}
		}
		//止める.
		public override void Stop(){
			//エフェクト.
			effect_.Stop();
		}
		//更新.
		public override void Update(){
			//エフェクト.
			effect_.Update();
			// Same hit timing as Normal, but the end waits for the effect instead of the
			// animation.
			if(!hit_){
				if(owner_.Spine.AnimationTime>hit_time_){
					hit_=true;
					Apply();
				}
			}else{
				//攻撃ヒットモーション経過後に エフェクトが終了していたら.
				if(!effect_.Playing){
					// The action ends once the effect finishes after the hit.
					Done=true;
				}
			}
		}
	}
	//システム.
	public static class System
	{	
		//スキル生成.
		public static Base CreateSkill(Character chara){
			//キャラのスキルタイプ.
			switch(chara.Chara.Skill.SkillType){
				// Skill types not listed return null, so callers must handle a missing skill.
				case(ID.SKILL_TYPE.ATTACK):
					return new SkillAttack(chara);
				case(ID.SKILL_TYPE.HEAL):
					return new SkillHeal(chara);
			}
			return null;
		}
		//通常攻撃生成.
		public static Base CreateNormal(Character chara){
            // Healer is reset first so a character whose weapon changed does not stay a healer.
            chara.Ai.Healer=false;
			//武器を持っていないなら.
			if(null==chara.Chara.Weapon){
				// Without a weapon the character uses a plain melee attack.
				return new Normal(chara);
			}
			//武器タイプを取得.
			switch(chara.Chara.Weapon.Origin.Type){
				//片手剣.
				case(ID.ARM_TYPE.SW):
				//斧.
				case(ID.ARM_TYPE.AX):
				//槍.
				case(ID.ARM_TYPE.SP):
				//石槌.
				case(ID.ARM_TYPE.HM):
					// These melee weapons all share the timing of Normal.
					return new Normal(chara);
				//弓.
				case(ID.ARM_TYPE.BW):
					// Bow uses Ai.Target when it starts, so a target must be chosen first.
					return new Bow(chara);
				//杖.
				case(ID.ARM_TYPE.RD):
					//杖の中で回復に関するジョブがだったら.
					if(
						ID.JOB_TYPE.PRIEST==chara.Chara.OriginBase.Job
						||
						ID.JOB_TYPE.PRIEST_RARE==chara.Chara.OriginBase.Job
					){
						//ヒーラー.
						chara.Ai.Healer=true;
						//自分に向かって回復.
						return new Heal(chara);
					}
                    //魔法.
					return new Magic(chara);
			}
			//ないはず.
			return null;
		}
	}
}
