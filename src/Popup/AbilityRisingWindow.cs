/*
 * Shows a paused popup with one hero's stats, weapon and special skill, and in some situations
 * arrows comparing values before and after a change. Update advances a state machine one step per
 * call: CREATE fills the layers once they are ready, WAIT creates the Spine model, LOAD_ICON
 * places it when loaded, and MAIN waits for the close tap, which destroys the model and sets Done.
 * The Situation given to the constructor decides which comparisons CREATE computes and passes to
 * CompHp, CompPow and CompFind, with the compared values read from Script.Data. After the state
 * step, each call that has layers draws them on the front layer.
 */
using mygame;
using UnityEngine;

namespace Popup
{
    //--------------------------------------------------------------------------
    //!  新入り時
    //--------------------------------------------------------------------------
    public class AbilityRisingWindow : PauseWindow
    {
        /// <summary>
        /// Maps a skill's RangeType, 0 to 5, to an entry in the unit atlas; a RangeType outside
        /// that range makes the lookup in CREATE throw an index exception.
        /// </summary>
        private static int[] icon_no = new int[] { 69, 70, 71, 72, 73, 74 };

        /// <summary>
        /// Chooses which comparison layers CREATE turns on: DEFAULT hides all six, GIVE shows only
        /// the power comparison against Script.Data.Weapon, and EVO compares HP, power and find
        /// between Script.Data.Unit and Script.Data.PrevUnit.
        /// </summary>
        public enum Situation
        {
            DEFAULT,        // というか選択時
            GIVE,           // 武器を渡すとき
            EVO             // 進化した時
        }

        private enum State
        {
            START = 0,
            CREATE,
            WAIT,
            LOAD_ICON,
            MAIN,
            END,
            NONE = -1,
        }

        // -- フィールド --
        private Garrimex.Atlas icon_atlas_;

        private HeroData data_;
        private Situation situ_;

        /// <summary>
        /// Starts as NONE but the constructor moves it straight to CREATE, so the first Update
        /// already tries to build the scene.
        /// </summary>
        private State state_ = State.NONE;
        /// <summary>
        /// Created in WAIT and destroyed on the close tap; it is null before WAIT runs and after
        /// MAIN ends.
        /// </summary>
        private SpineController icon_;

        //----------------------------------------------------------------------
        //! \brief
        public AbilityRisingWindow(HeroData unit, Situation situ = Situation.DEFAULT) : base(Id.Atlas.DIALOG, Id.Ae.STATUS)
        {
            // The unit atlas is loaded here so that CREATE can take the skill icon texture from it
            // through icon_no.
            icon_atlas_ = Loader.Atlas.Load(Id.Atlas.UNIT);

            data_ = unit;
            state_ = State.CREATE;
            situ_ = situ;
        }

        //--------------------------------------------------------------------------
        //! \brief
        //--------------------------------------------------------------------------
        public override void Update()
        {
            // One state step runs per Update call; states that are waiting on the layers or the
            // model simply break and are checked again on the next call.
            switch (state_)
            {
                ///////////////////////////////
                case State.START:
                    state_ = State.CREATE;
                    break;

                ///////////////////////////////
                case State.CREATE:
                    // シーン生成
                    if (ae_.Ready && !Garrimex.Touch.Push(0))
                    {
                        // Reached only once the layers are Ready and touch 0 is not pressed;
                        // otherwise the state stays CREATE and is retried on the next call.
                        ae_[11].String = OriginSysText.GetData("DIALOG_QUEST_CHECK").Text;
                        ae_[58].String = data_.Name;
                        ae_[57].Number = data_.Hp;
                        ae_[54].Number = data_.Rare;
                        ae_[53].Number = data_.Lv;

                        // 属性
                        ae_[59].Number = data_.Origin.Element;

                        // 種族
                        ae_[51].String = OriginSysText.GetData("OG_HERO_JOB").Text;
                        ae_[52].String = data_.JobStr;

                        ae_[61].Number = (int)data_.Origin.Equip1;
                        ae_[60].Number = (int)data_.Origin.Equip2;

                        // 走破力
                        ae_[36].Number = GameCalc.FindRank(data_.Find);

                        //  攻撃力
                        ae_[40].Number = GameCalc.PowerRank(data_.Power);

                        //  武器のレア
                        if (data_.Weapon != null)
                        {
                            // Weapon rarity, type icon and name are set only when a weapon is
                            // equipped; a weapon with a null Name leaves layer 48 with whatever
                            // text it already had.
                            ae_[50].Number = data_.Weapon.Origin.Rare;
                            ae_[49].Visible = true;
                            ae_[49].Number = (int)data_.Weapon.Origin.Type;
                            if (data_.Weapon.Name != null)
                            {
                                ae_[48].String = data_.Weapon.Name;
                            }
                        }
                        //Null 非表示
                        else
                        {
                            ae_[49].Visible = false;
                        }

                        ae_[41].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
                        ae_[37].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text;

                        //  スキル
                        OriginSkill specialskill = data_.Origin.OriginSkill;

                        ae_[23].String = OriginSysText.GetData("OG_COM_SKILL").Text;
                        // specialskill and its OriginElement are used without a check, so the
                        // hero's origin must carry a skill with an element.
                        ae_[22].String = specialskill.Name;

                        //  属性
                        ae_[21].String = OriginSysText.GetData("OG_HERO_ELEMENT").Text;
                        ae_[20].String = specialskill.OriginElement.Name;

                        //  必殺技の攻撃力
                        ae_[19].String = OriginSysText.GetData("DIALOG_HERO_POWER").Text;
                        ae_[18].Number = specialskill.Power;

                        //  説明
                        ae_[17].String = OriginSysText.GetData("DIALOG_DESCRIPTION").Text;
                        ae_[16].String = specialskill.Text;

                        //  召喚スキルの表示
                        // RangeType picks the icon from icon_no; for example range type 2 shows
                        // unit atlas entry 71.
                        ae_[24].Texture = icon_atlas_[icon_no[data_.SkillEffect.RangeType]];

                        //　比較置いていないときの処理
                        if (situ_ == Situation.DEFAULT)
                        {
                            //  上昇率表示
                            ae_[56].Visible = false;
                            ae_[55].Visible = false;
                            ae_[39].Visible = false;
                            ae_[38].Visible = false;
                            ae_[35].Visible = false;
                            ae_[34].Visible = false;
                        }
                        else if (situ_ == Situation.GIVE)
                        {
                            ae_[56].Visible = false;
                            ae_[55].Visible = false;

                            // Positive when the weapon in Script.Data would raise power: equip
                            // power 130 against current power 100 gives 30, so CompPow shows layer
                            // 39 and hides 38.
                            int data = data_.GetEquipPower(Script.Data.Weapon) - data_.Power;
                            CompPow(data);

                            ae_[35].Visible = false;
                            ae_[34].Visible = false;
                        }
                        else if (situ_ == Situation.EVO)
                        {
  
                            //  HP比較
                            int hp = Script.Data.Unit.HpMax - Script.Data.PrevUnit.HpMax;
                            // Differences are new minus previous, so an evolution from 450 to 500
                            // max HP passes 50 and shows layer 56.
                            CompHp(hp);

                            //  攻撃力
                            int pow = Script.Data.Unit.Power - Script.Data.PrevUnit.Power;
                            CompPow(pow);

                            //  走破力
                            int find = Script.Data.Unit.Find - Script.Data.PrevUnit.Find;
                            CompFind(find);
                        }

                        // The scene loops until the close tap stops it in MAIN.
                        ae_.Loop = true;
                        ae_.Play();

                        state_ = State.WAIT;
                    }
                    break;

                ///////////////////////////////
                case State.WAIT:
                    //アイドルの状態から始める
                    if (situ_ != Situation.EVO)
                    {
                        // The model is built from data_ on the dialog layer in its idle motion;
                        // LOAD_ICON then waits until it reports Ready.
                        icon_ = SpineController.Create(data_, Garrimex.Layer.DIALOG, data_, ID.MOTION.IDLE);
                    }
                    else 
                    {
                        icon_ = SpineController.Create(data_, Garrimex.Layer.DIALOG, data_, ID.MOTION.IDLE);
                    }
                    state_ = State.LOAD_ICON;
                    break;

                ///////////////////////////////
                case State.LOAD_ICON:
                    // Once loaded, the model is placed at layer 42's coordinates offset by 70 and
                    // 40 at 0.75 scale, and the weapon image is used as both slot and attachment
                    // name.
                    if (icon_.Ready)
                    {
                        icon_.Visible = true;
                        Vector3 pos = new Vector3(ae_[42].X + 70, ae_[42].Y + 40);
                        icon_.SetInit(pos, 0.75f);

                        if (data_.Weapon != null)
                        {
                            icon_.SetAttachment(data_.Weapon.Origin.Image, data_.Weapon.Origin.Image);
                        }

                        state_ = State.MAIN;
                    }
                    // 読み込みが終わるまで待つ
                    break;

                ///////////////////////////////
                case State.MAIN:
                    // 閉じるボタン
                    if (ae_[10].Tap)
                    {
                        // The model is destroyed and cleared before Done is raised, and END does
                        // nothing further, so later calls only redraw the layers.
                        ae_.Stop();
                        state_ = State.END;
                        icon_.Destroy();
                        icon_ = null;
                        Done = true; 
                    }
                    break;

                ///////////////////////////////
                case State.END:
                    break;
            }

            // シーン
            if (ae_ != null)
            {
                // Drawing runs after the state step on every call that has layers, switching to
                // the front layer for the dialog and back to the main layer so later drawing is
                // unaffected.
                Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
                ae_.Disp();
                Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
            }
        }

        //--------------------------------------------------------------------------
        //! \brief
        //--------------------------------------------------------------------------
        private void CompHp(int hp)
        {
            // The sign of the difference picks one of two layers: 56 for a rise, 55 for a drop,
            // and neither when the value is unchanged.
            if (hp > 0)
            {
                ae_[56].Visible = true;
                ae_[55].Visible = false;
            }
            else if (hp < 0)
            {
                ae_[56].Visible = false;
                ae_[55].Visible = true;
            }
            else
            {
                ae_[56].Visible = false;
                ae_[55].Visible = false;
            }
           
        }

        private void CompPow(int pow)
        {
            // Same rule as CompHp for power: 39 on a rise, 38 on a drop, none for zero; both GIVE
            // and EVO call this.
            if (pow > 0)
            {
                ae_[39].Visible = true;
                ae_[38].Visible = false;
            }
            else if (pow < 0)
            {
                ae_[39].Visible = false;
                ae_[38].Visible = true;
            }
            else
            {
                ae_[39].Visible = false;
                ae_[38].Visible = false;
            }
        }

        private void CompFind(int find)
        {
            // Find uses layer 35 for a rise and 34 for a drop; only EVO calls this, the other
            // situations hide both layers directly.
            if (find > 0)
            {
                ae_[35].Visible = true;
                ae_[34].Visible = false;
            }
            else if (find < 0)
            {
                ae_[35].Visible = false;
                ae_[34].Visible = true;
            }
            else
            {
                ae_[35].Visible = false;
                ae_[34].Visible = false;
            }
     
        }
    }
}
