/*
 * Shows one hero's detail sheet with three level-up buttons and an evolve button, and reports the
 * outcome through Result, TotalUp and IsEvo. Update first draws the layers and HP gauge, then
 * advances a state machine: CREATE fills the sheet through DispUpDate, WAIT lets the opening
 * animation finish and creates the Spine model, LOAD_ICON places it, MAIN handles taps, WINDOW
 * runs a nested LevelUpWindow, and END cleans up and sets Done. MaxLvSegment sizes the three
 * button level counts from the money held, while IsEnoughMoney, IsEnoughLv and IsEnoughEvo gate
 * the taps. A finished level-up charges CommonData.Money and refreshes the display.
 */
using mygame;
using UnityEngine;

namespace Popup
{
    //--------------------------------------------------------------------------
    //! チャラステ窓
    //--------------------------------------------------------------------------
    public class CharaDetailWindow : OutGameWindow
    {
        /// <summary>
        /// Maps skill RangeType 0 to 5 to entries of this window's atlas for the skill icon in
        /// DispUpDate; other values throw there.
        /// </summary>
        private static int[] icon_no = new int[] { 69, 70, 71, 72, 73, 74  };

        /// <summary>
        /// Result stays CANCEL unless the evolve button ends the window, in which case it is EVO;
        /// LV1, LV10 and LV100 are only used to pick a cost in IsEnoughMoney.
        /// </summary>
        public enum BUTTON
        {
            CANCEL,
            LV1,
            LV10,
            LV100,
            EVO
        }

        private enum State
        {
            START = 0,
            CREATE,
            WAIT,
            LOAD_ICON,
            MAIN,
            /// <summary>
            /// WINDOW hands each Update to the nested LevelUpWindow until it reports Done, then
            /// returns to MAIN.
            /// </summary>
            WINDOW,
            END,
            NONE = -1,
        }

        // -- フィールド --
        private HeroData data_;

        private State state_ = State.NONE;
        private SpineController icon_;

        // -- プロパティ --
        public BUTTON Result { get; private set; }

        // レベルアップした分合算表示
        public int TotalUp
        {
            // Backed by a SecurityInt; it accumulates the level gains of every finished
            // LevelUpWindow during this window's lifetime.
            get { return total_up_.Value; }
            private set { total_up_.Value = value; }
        }

        /// <summary>
        /// Set true only together with Result = EVO, when the evolve tap passes IsEnoughEvo.
        /// </summary>
        public bool IsEvo { get; private set; }

        // 送信データ //
        private SecurityInt total_up_ = new SecurityInt(0);
        private long buy_cost_;

        private LevelUpWindow win_;

        // 最大レべアップ数を求める
        private int limit_lv_;

        /// <summary>
        /// Level counts for the three level-up buttons, recomputed by MaxLvSegment as one
        /// hundredth, one tenth and all of limit_lv_.
        /// </summary>
        private int btn_1_;
        private int btn_10_;
        private int btn_100_;

        private int select_btn_;

        // lvの上限値
        private int lv_max_;

        // lvの上限表示値
        private int lv_disp_max_;

        //----------------------------------------------------------------------
        //! \brief
        public CharaDetailWindow(HeroData unit) : base(Id.Atlas.UNIT, Id.Ae.DETAIL_DIALOG)
        {
            data_ = unit;
            state_ = State.CREATE;

            Result = BUTTON.CANCEL;
            TotalUp = 0;
            limit_lv_ = 0;
            IsEvo = false;

            // ae表示切る
            ae_[105].Visible = false;
            ae_[104].Visible = false;
            ae_[106].Visible = false;

            // The three cost layers are replaced by AeLayerNumberAbbr wrappers of themselves
            // before DispUpDate writes cost numbers into them.
            ae_[77] = new AeLayerNumberAbbr(ae_[77]);
            ae_[75] = new AeLayerNumberAbbr(ae_[75]);
            ae_[73] = new AeLayerNumberAbbr(ae_[73]);

            // LevelMax caps levels in IsEnoughLv; LevelDispMax only limits how the level is
            // printed in DispUpDate.
            lv_max_ = (int)OriginInitial.GetLong("LevelMax");
            lv_disp_max_ = (int)OriginInitial.GetLong("LevelDispMax");
        }

        //--------------------------------------------------------------------------
        //! \brief
        //--------------------------------------------------------------------------
        public override void Update()
        {
            // Layers and the HP gauge are drawn before the state step, so a state change shows
            // from the next call; the gauge sits at layer 103 offset by 85 and 5.
            if (ae_ != null)
            {
                // フロントに表示するもの //
                Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
                ae_.Disp();

                // HPバー
                float hp_left = ae_[103].X + 85;
                float hp_top = ae_[103].Y + 5;
                HpGauge.Disp(hp_left, hp_top, data_.Hp, data_.HpMax);

                // - 通常ウィンドウにする -
                Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
            }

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
                        // Reached only when the layers are Ready and touch 0 is not pressed;
                        // DispUpDate fills every label and computes the button level counts.
                        DispUpDate();

                        ae_[17].String = UserText.BACK;

                        // The opening animation plays once, and WAIT polls EndFrame before
                        // creating the model.
                        ae_.Loop = false;
                        ae_.Play();

                        state_ = State.WAIT;
                    }
                    break;

                ///////////////////////////////
                case State.WAIT:
                    // 開く演出が終わるまで待つ
                    if (ae_.EndFrame)
                    {
                        icon_ = SpineController.Create(data_, Garrimex.Layer.DIALOG, data_, ID.MOTION.IDLE);
                        state_ = State.LOAD_ICON;
                    }
                    break;

                ///////////////////////////////
                case State.LOAD_ICON:
                    if (icon_.Ready)
                    {
                        icon_.Visible = true;
                        // ヒーローのキャラポジション
                        Vector3 pos = new Vector3(ae_[103].X + 70, ae_[103].Y + 20);

                        // The model is placed at layer 103 offset by 70 and 20 at 0.75 scale, with
                        // the weapon image as both slot and attachment name.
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
                    icon_.Visible = true;
                    // 閉じるボタン
                    if (ae_[16].Tap)
                    {
                        state_ = State.END;
                    }
                    // レベル1強化ボタン
                    else if (ae_[35].Tap && IsEnoughMoney(BUTTON.LV1) &&
                             IsEnoughLv(btn_1_) && !data_.IsDead)
                    {
                        // Opened only when the money, level cap and alive checks all pass for the
                        // smallest count; MaxLvSegment then refreshes the counts from the current
                        // money.
                        win_ = new LevelUpWindow(data_, btn_1_);
                        MaxLvSegment();
                        state_ = State.WINDOW;                       
                    }
                    // レベル10強化ボタン
                    else if (ae_[34].Tap && IsEnoughMoney(BUTTON.LV10) &&
                             IsEnoughLv(btn_10_) && !data_.IsDead)
                    {
                        win_ = new LevelUpWindow(data_, btn_10_);
                        MaxLvSegment();
                        state_ = State.WINDOW;
                    }
                    // レベル100強化ボタン
                    else if (ae_[33].Tap && IsEnoughMoney(BUTTON.LV100) &&
                             IsEnoughLv(btn_100_) && !data_.IsDead)
                    {
                        win_ = new LevelUpWindow(data_, btn_100_);
                        MaxLvSegment();
                        state_ = State.WINDOW;                        
                    }
                    else if (ae_[32].Tap && IsEnoughEvo())
                    {
                        // Evolution is not carried out here; this window only records the choice
                        // in IsEvo and Result and ends.
                        IsEvo = true;
                        Result = BUTTON.EVO;
                        state_ = State.END;
                    }
                    break;

                ///////////////////////////////
                case State.WINDOW:
                    // The model is hidden while the nested window is open and is shown again by
                    // MAIN on the next call.
                    icon_.Visible = false;
                    win_.Update();

                    if (win_.Done)
                    {
                        // Once the nested window is Done, its BuyCost is taken from the shared
                        // money and its TotalUp added here, and DispUpDate runs before Delete so
                        // costs and buttons reflect the new money and level.
                        CommonData.Money -= win_.BuyCost;
                        TotalUp += win_.TotalUp;
                        DispUpDate();
                        win_.Delete();
                        win_ = null;
                        state_ = State.MAIN;
                    }
                    break;

                ///////////////////////////////
                case State.END:
                    // Cleanup stops the animation and destroys the model before raising Done.
                    ae_.Stop();
                    icon_.Visible = false;
                    icon_.Destroy();
                    icon_ = null;
                    Done = true;
                    break;
            }
        }

        //--------------------------------------------------------------------------
        //! \brief 表示データの更新
        //--------------------------------------------------------------------------
        private void DispUpDate()
        {
            //タイトル
            ae_[119].String = OriginSysText.GetData("DIALOG_HERO_DETAIL").Text;

            //　ヒーローのステータス
            ae_[123].String = data_.Rare.ToString();

            // Levels above LevelDispMax are printed as that maximum with a plus; with a maximum of
            // 99, level 120 shows 99+.
            ae_[122].String = (data_.Lv > lv_disp_max_) ? (lv_disp_max_ + "+") : data_.Lv.ToString();

            // 名前の表示
            ae_[115].String = data_.Name;

            // HPの表示
            ae_[114].Number = data_.Hp;

            // 種族の表示
            ae_[112].String = OriginSysText.GetData("OG_HERO_JOB").Text;
            ae_[113].String = data_.JobStr;

            // 属性の表示
            ae_[116].Number = data_.Origin.Element;

            // 装備品
            ae_[118].Number = (int)data_.Origin.Equip1;
            ae_[117].Number = (int)data_.Origin.Equip2;

            // 武器の有無
            ae_[110].Visible = data_.Weapon != null;

            // 武器のレアリティに対して、名前を表示するテキストの表示
            ae_[93].Visible = data_.Weapon != null;

            //  装備_種別アイコン
            ae_[110].Number = data_.Weapon != null ? (int)data_.Weapon.Origin.Type : (int)ID.ARM_TYPE.SW;

            //  装備レア表示
            ae_[111].String = data_.Weapon != null ? data_.Weapon.Origin.Rare.ToString() : string.Empty;

            //  装備名表示
            ae_[109].String = data_.Weapon != null ? data_.Weapon.Name : string.Empty;

            // 攻撃力
            int pow = GameCalc.PowerRank(data_.Power);
            ae_[102].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
            ae_[101].Number = pow;

            // 走破力
            int find = GameCalc.FindRank(data_.Find);
            ae_[100].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text;
            ae_[99].Number = find;

            // スキル
            OriginSkill skill = data_.Origin.OriginSkill;

            ae_[87].String = OriginSysText.GetData("OG_COM_SKILL").Text;
            ae_[86].String = skill.Name;

            ae_[85].String = OriginSysText.GetData("OG_HERO_ELEMENT").Text;
            ae_[84].String = skill.OriginElement.Name;

            ae_[83].String = OriginSysText.GetData("DIALOG_HERO_POWER").Text;
            ae_[82].Number = skill.Power;

            ae_[81].String = OriginSysText.GetData("DIALOG_DESCRIPTION").Text;
            ae_[80].String = skill.Text;

            // スキルのアイコン表示
            ae_[88].Texture = atlas_[icon_no[data_.SkillEffect.RangeType]];

            // Each level-up button gets a label, a cost and three layers that are shown when it
            // cannot be used, meaning the cost is above the money held or the hero is dead.
            bool can_lv_up = false;

            {
                // 強化部分 //
                MaxLvSegment();

                ae_[79].String = OriginSysText.GetData("DIALOG_LEVEL_UP").Text;
                // Costs come from the counts MaxLvSegment has just set, so they track the money
                // held at this call.
                long cost = GameCalc.HeroLvUpCost(data_, btn_1_);
                ae_[78].String = OriginSysText.GetData("OG_COM_LEVEL").Text + btn_1_;
                ae_[77].Number = cost;
                can_lv_up = (cost <= CommonData.Money) && (!data_.IsDead);
                ae_[51].Visible = !can_lv_up;
                ae_[50].Visible = !can_lv_up;
                ae_[49].Visible = !can_lv_up;

                cost = GameCalc.HeroLvUpCost(data_, btn_10_);
                ae_[76].String = OriginSysText.GetData("OG_COM_LEVEL").Text + btn_10_;
                ae_[75].Number = cost;
                can_lv_up = (cost <= CommonData.Money) && (!data_.IsDead);
                ae_[48].Visible = !can_lv_up;
                ae_[47].Visible = !can_lv_up;
                ae_[46].Visible = !can_lv_up;

                cost = GameCalc.HeroLvUpCost(data_, btn_100_);
                ae_[74].String = OriginSysText.GetData("OG_COM_LEVEL").Text + btn_100_;
                ae_[73].Number = cost;
                can_lv_up = (cost <= CommonData.Money) && (!data_.IsDead);
                ae_[45].Visible = !can_lv_up;
                ae_[44].Visible = !can_lv_up;
                ae_[43].Visible = !can_lv_up;

                // The money figure is capped at MoneyDispMax for display only; the money itself is
                // not changed.
                ae_[72].Number = (CommonData.Money >
                    OriginInitial.GetLong("MoneyDispMax")) ? OriginInitial.GetLong("MoneyDispMax") : CommonData.Money;
                ae_[71].String = OriginSysText.GetData("DIALOG_DETAIL_EVOLUTION").Text;
                ae_[70].Number = data_.Rare;
                // The evolve button's three blocking layers use IsEnoughEvo, the same check as the
                // evolve tap in MAIN.
                can_lv_up = IsEnoughEvo();
                ae_[42].Visible = !can_lv_up;
                ae_[41].Visible = !can_lv_up;
                ae_[40].Visible = !can_lv_up;

                // Target rank shown is rank plus 2 when evolution can continue, so rank 3 shows 5
                // along with its point and item needs; rank plus 1 when RevItem is NONE; otherwise
                // 6.
                if ((data_.Origin.Rank + 1) < 6
                    && data_.Origin.RevItem != "NONE")
                {
                    ae_[69].Number = data_.Origin.Rank + 2;
                    ae_[68].Number = data_.Origin.RevPoint;
                    ae_[67].String = OriginItem.GetData(data_.Origin.RevItem).Name;
                    // None held shows 0.
                    ItemData rev_item = ItemData.GetData(data_.Origin.RevItem);
                    ae_[66].Number = (rev_item != null) ? rev_item.Num : 0;
                    ae_[65].Number = data_.Origin.RevItemNum;
                }
                //熊、兵士用　進化先が見つからないエラーのもの
                else if(data_.Origin.RevItem == "NONE")
                {
                    ae_[69].Number = data_.Origin.Rank + 1;
                }
                else
                {
                    ae_[69].Number = 6;
                }
                ae_[26].Visible = false;
                ae_[24].Visible = false;

                ae_[61].String = OriginSysText.GetData("DIALOG_DETAIL_EVOLUTION").Text;
                ae_[60].String = OriginSysText.GetData("DIALOG_DETAIL_EXE").Text;
            }
        }

        //--------------------------------------------------------------------------
        /** @brief      最大のレべアップ数を高速に求める
            @param      なし
            @return     求めたレベルアップ数
            @note       関数の高速化
                        とにかくレベルアップ数を大きくしてそれが倍以内に入れば終了する高速化
        */

        // 「1」「10」「100」ボタン用にcndブロック抜かしている
        //--------------------------------------------------------------------------
        private int MaxLvSegment()
        {
            // Searches in powers of ten from 1000: while the cost of limit_lv_ levels fits in the
            // money it multiplies by 10, and on the first unaffordable value it steps back one
            // power.
            limit_lv_ = 1000;
            while (true)
            {
                long cost = GameCalc.HeroLvUpCost(data_, limit_lv_);
                if (cost > CommonData.Money)
                {
                    limit_lv_ /= 10;
                    break;
                }
                else { limit_lv_ *= 10; }
            }

            // If cost(1000) is affordable and cost(10000) is not, the limit is 1000 and the
            // buttons are 10, 100 and 1000; if cost(1000) is already unaffordable, the limit is
            // 100 and the buttons are 1, 10 and 100, so btn_1_ never falls below 1.
            btn_1_ = limit_lv_ / 100;
            btn_10_ = limit_lv_ / 10;
            btn_100_ = limit_lv_;
            
            return limit_lv_;
        }

        //--------------------------------------------------------------------------
        /** @brief      ボタンに応じたレベルアップ費用を所持金で払えるならtrueを返す
            @param      BUTTON btn     押されたボタン
            @return     払えるならtrue
        */
        //--------------------------------------------------------------------------
        private bool IsEnoughMoney(BUTTON btn)
        {
            // Each level-up button is priced from its current count; CANCEL and EVO fall through
            // to false.
            if (btn == BUTTON.LV1)
            {
                return CommonData.Money >= GameCalc.HeroLvUpCost(data_, btn_1_);
            }
            else if (btn == BUTTON.LV10)
            {
                return CommonData.Money >= GameCalc.HeroLvUpCost(data_, btn_10_);
            }
            else if (btn == BUTTON.LV100)
            {
                return CommonData.Money >= GameCalc.HeroLvUpCost(data_, btn_100_);
            }

            return false;
        }

        /// <summary>
        /// lv上限の処理
        /// </summary>
        private bool IsEnoughLv(int add_lv)
        {
            // A count is refused if it would pass LevelMax; level 995 with a maximum of 999 allows
            // 1 level but not 10.
            if (data_.Lv + add_lv > lv_max_)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 進化できるか
        /// </summary>
        private bool IsEnoughEvo()
        {
            // Evolution needs a rank below 5, a living hero, enough Popular for RevPoint, and an
            // owned RevItem whose count reaches RevItemNum; a missing item record gives false.
            if ((data_.Origin.Rank + 1) < 6 &&
                !data_.IsDead &&
                CommonData.Popular >= data_.Origin.RevPoint &&
                ItemData.GetData(data_.Origin.RevItem) != null)
            {
                return ItemData.GetData(data_.Origin.RevItem).Num >= data_.Origin.RevItemNum;
            }

            return false;
        }
    }
}
