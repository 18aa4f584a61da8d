/*
 * Plays a skill's staging effects and sound. Create picks a subclass from the skill effect's Info.
 * The base plays one effect, PlayerFrontBack plays a front and a back effect together, and
 * PlayerStartEnd plays a second effect after the first ends. Every variant plays the sound once
 * after SeTime seconds. Playing stays true until the effects finish, and Update must be called
 * every frame.
 */
using UnityEngine;


namespace Skill
{

 
    // 大技演出プレイヤー
    public class Player
    {

        // 作成
        public static Player Create(SpineObject chara, OriginSkillEffect skill_effect)
        {
            switch ((ID.SKILL_EFFECT_INFO)skill_effect.Info)
            {
                case ID.SKILL_EFFECT_INFO.NONE:
                    return new Player(chara, skill_effect);
                case ID.SKILL_EFFECT_INFO.ST_ED:
                    return new PlayerStartEnd(chara, skill_effect);
                case ID.SKILL_EFFECT_INFO.FRONT_BACK:
                    return new PlayerFrontBack(chara, skill_effect);
            }
            // Info values outside the three cases give null.
            return null;
        }



        public virtual void Delete()
        {
            Stop();

            if (effect_ != null)
            {
                effect_.Delete();
                effect_ = null;
            }
        }



        // 開始
        public virtual void Play()
        {
            // When no front effect exists, Play does nothing and Playing stays false.
            if (effect_ != null)
            {
                Playing = true;
                time_ = 0.0f;
                se_play_ = false;
                PlayEffect(effect_);
            }
        }


        // 停止
        public virtual void Stop()
        {
            if (Playing)
            {
                Playing = false;
                effect_.Stop();
            }
        }


        // 更新
        public virtual void Update()
        {
            if (Playing)
            {
                time_ += UnityEngine.Time.deltaTime;
                UpdateSe();
                effect_.Update();
                // The player stops once its effect has finished.
                if (effect_.Playing == false)
                {
                    Playing = false;
                }
            }
        }



        public void UpdateSe()
        {
            if (se_play_ == false)
            {
                // The sound plays on the first Update where time since Play reaches SeTime; with
                // SeTime 0.5 it fires once 0.5 seconds have built up.
                if (time_ >= Origin.SeTime)
                {
                    se_play_ = true;
                    SePlayer.Play(Origin.Se);
                }
            }
        }

        public OriginSkillEffect Origin { get { return skill_effect_; } }
        public bool Playing { get; protected set; }

        public float Time { get { return time_; } }


        public Player(SpineObject chara, OriginSkillEffect skill_effect)
        {
            chara_ = chara;
            skill_effect_ = skill_effect;
            Playing = false;

            // A negative Prefab1 means the skill has no front effect.
            if (Origin.Prefab1 >= 0)
            {
                effect_ = Effect.Create(Origin.Prefab1);
            }
        }

        protected void PlayEffect(Effect effect)
        {
            // Whole-field effects attach to the root object and mirror by the character's Front.
            // Others attach under the character's spine object with unit scale, so they follow
            // that object's transform.
            if (Origin.RangeType == (byte)ID.SKILL_EFFECT_SCOPE.ALL)
            {
                effect.Play(SpineManager.RootObject, chara_.Front);
            }
            else
            {
                effect.Play(chara_.Spine.GameObject, 1);
            }
        }
        protected Effect effect_;
        protected SpineObject chara_;
        protected float time_;
        protected bool se_play_;
        protected OriginSkillEffect skill_effect_;
    }


    // 前エフェクト
    public class PlayerFrontBack : Player
    {
        public PlayerFrontBack(SpineObject chara, OriginSkillEffect skill_effect) : base(chara, skill_effect)
        {
            effect_back_ = Effect.Create(Origin.Prefab2);
            // The back effect uses sorting order 0 against the front effect's default 1000, so it
            // draws behind.
            effect_back_.SortingOrder = 0;
        }

        public override void Delete()
        {
            base.Delete();
            if (effect_back_ != null)
            {
                effect_back_.Delete();
                effect_back_ = null;
            }
        }


        // 開始
        public override void Play()
        {

            base.Play();
            // Both effects start in the same call.
            effect_back_.Play(chara_.Spine.GameObject, 1);
        }


        // 停止
        public override void Stop()
        {
            if (Playing)
            {
                Playing = false;
                effect_.Stop();
                effect_back_.Stop();
            }
        }


        // 更新
        public override void Update()
        {
            if (Playing)
            {
                time_ += UnityEngine.Time.deltaTime;
                UpdateSe();
                effect_.Update();
                effect_back_.Update();
                // エフェクトが終了したら
                if (effect_.Playing == false && effect_back_.Playing == false)
                {
                    Playing = false;
                }
            }
        }

        private Effect effect_back_;
    }


    // 始め＆終わりエフェクト
    public class PlayerStartEnd : Player
    {


        public PlayerStartEnd(SpineObject chara, OriginSkillEffect skill_effect) : base(chara, skill_effect)
        {
            // The end effect is loaded here but only played after the start effect finishes.
            effect_end_ = Effect.Create(Origin.Prefab2);
        }

        public override void Delete()
        {
            base.Delete();
            if (effect_end_ != null)
            {
                effect_end_.Delete();
                effect_end_ = null;
            }
        }

        // 開始
        public override void Play()
        {
            base.Play();
            // start_ is true while the first effect runs and false during the end effect.
            start_ = true;
        }


        // 停止
        public override void Stop()
        {
            if (Playing)
            {
                Playing = false;
                effect_.Stop();
                effect_end_.Stop();
            }
        }


        // 更新
        public override void Update()
        {
            if (Playing)
            {
                time_ += UnityEngine.Time.deltaTime;
                UpdateSe();

                if (start_)
                {
                    effect_.Update();
                    if (effect_.Playing == false)
                    {
                        // The end effect starts under the character the frame the start effect
                        // finishes.
                        effect_end_.Play(chara_.Spine.GameObject, 1);
                        start_ = false;
                    }
                }
                else
                {
                    effect_end_.Update();
                    if (effect_end_.Playing == false)
                    {
                        Playing = false;
                    }
                }
            }
        }


        private Effect effect_end_;
        private bool start_;
    }
}
