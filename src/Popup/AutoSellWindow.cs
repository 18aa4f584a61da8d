/*
 * Lets the player switch auto-selling on or off for each of five weapon star ranks and saves the
 * choices when the dialog closes. The constructor copies the current flags from AutoSellSetting;
 * Update then labels the layers (START), starts the looping animation (PLAY), flips a rank's flag
 * on each check tap (MAIN), and writes the flags back in END only if something was toggled. Each
 * rank has a four-entry SellData table of layer ids, and ButtonAct uses its OFF and ON entries to
 * show the layer matching the flag and set the check button's Number.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Popup
{
    public class AutoSellWindow : OutGameWindow
    {
        /// <summary>
        /// START fills the labels once the layers are ready, PLAY starts the animation on the next
        /// call, MAIN handles taps, END saves and finishes; NONE afterwards matches no case, so
        /// only drawing continues.
        /// </summary>
        private enum State
        {
            NONE = -1,
            START = 0,
            PLAY,
            MAIN,
            END,
        }

        /// <summary>
        /// OFF is 0 and ON is 1; these values are used both as indexes into the SellData tables and
        /// as the Number written to each check button.
        /// </summary>
        public enum SWITCH
        {
            OFF,
            ON
        }

        /// <summary>
        /// One label layer: Disp is its visibility when START runs, Id its layer index, and Text
        /// the label written to it.
        /// </summary>
        private struct SellData
        {
            public bool Disp;
            public int Id;
            public string Text;

            public SellData(bool disp, int id, string text)
            {
                this.Disp = disp;
                this.Id = id;
                this.Text = text;
            }
        }

        /// <summary>
        /// Star 1 table. Entries 0 and 1, indexed by SWITCH.OFF and SWITCH.ON, start hidden and are
        /// the ones ButtonAct toggles; entries 2 and 3 start visible and nothing in this class
        /// changes them afterwards. The text lookups run in each instance's field initializers,
        /// before the constructor body.
        /// </summary>
        private readonly SellData[] select_data_1_ =
        {
            new SellData(false, 46, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData(false, 44, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text),
            new SellData( true, 45, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData( true, 43, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text)
        };

        /// <summary>
        /// Same layout for star 2, used by ButtonAct case 1 together with check button 36.
        /// </summary>
        private readonly SellData[] select_data_2_ =
        {
            new SellData(false, 40, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData(false, 38, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text),
            new SellData( true, 39, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData( true, 37, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text)
        };

        /// <summary>
        /// Same layout for star 3, used together with check button 30.
        /// </summary>
        private readonly SellData[] select_data_3_ =
        {
            new SellData(false, 34, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData(false, 32, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text),
            new SellData( true, 33, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData( true, 31, OriginSysText.GetData("INGAME_AUTOSALE_ON").Text)
        };

        /// <summary>
        /// Same layout for star 4, used together with check button 24.
        /// </summary>
        private readonly SellData[] select_data_4_ =
        {
            new SellData(false, 28, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData(false, 26, OriginSysText.GetData("INGAME_AUTOSALE_ON" ).Text),
            new SellData( true, 27, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData( true, 25, OriginSysText.GetData("INGAME_AUTOSALE_ON" ).Text)
        };

        /// <summary>
        /// Same layout for star 5, used together with check button 18.
        /// </summary>
        private readonly SellData[] select_data_5_ =
        {
            new SellData(false, 22, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData(false, 20, OriginSysText.GetData("INGAME_AUTOSALE_ON" ).Text),
            new SellData( true, 21, OriginSysText.GetData("INGAME_AUTOSALE_OFF").Text),
            new SellData( true, 19, OriginSysText.GetData("INGAME_AUTOSALE_ON" ).Text)
        };
       
        private State state_; 
        /// <summary>
        /// Working copy of the per-rank flags, index 0 for star 1; Update reads indexes 0 to 4
        /// directly, so RANK_MAX must be at least 5.
        /// </summary>
        private bool[] auto_sell_rank_;
        /// <summary>
        /// Set by any toggle and never cleared, so toggling a rank twice still makes END write all
        /// flags back, with unchanged values.
        /// </summary>
        private bool result_;
        
        //--------------------------------------------------------------------------
        //! \brief
        public AutoSellWindow() : base(Id.Atlas.UNIT, Id.Ae.WEAPONSORT_DIALOG)
        {
            auto_sell_rank_ = new bool[AutoSellSetting.RANK_MAX]; // 星1～星5
            result_ = false;

            // Flags are copied in from the shared setting so that edits stay local to this window
            // until END.
            for (int i = 0; i < auto_sell_rank_.Length; i++)
            {
                auto_sell_rank_[i] = AutoSellSetting.GetInstance().IsAutoSell(i);
            }

            // Construction starts at START, so the first Update waits for the layers to be ready
            // before filling them.
            state_ = State.START;
        }

        public override void Update()
        {
            // All work, including the state step, is skipped while there are no layers.
            if (ae_ != null)
            {
                switch (state_)
                {
                    ///////////////////////////////
                    case State.START:
                        // シーン生成
                        if (ae_.Ready && !Garrimex.Touch.Push(0))
                        {
                            //--------------------------------
                            // 星1
                            foreach (SellData data in select_data_1_)
                            {
                                // Applies the table's initial visibility and label to each of the
                                // four layers; ButtonAct then corrects the OFF and ON pair to
                                // match the loaded flag.
                                ae_[data.Id].Visible = data.Disp;
                                ae_[data.Id].String = data.Text;
                            }

                            // If star 1 auto-sell was on, this shows layer 44, hides 46 and sets
                            // layer 42's Number to 1.
                            ButtonAct(0, auto_sell_rank_[0]);

                            //--------------------------------
                            // 星2
                            foreach (SellData data in select_data_2_)
                            {
                                ae_[data.Id].Visible = data.Disp;
                                ae_[data.Id].String = data.Text;
                            }

                            ButtonAct(1, auto_sell_rank_[1]);

                            //--------------------------------
                            // 星3
                            foreach (SellData data in select_data_3_)
                            {
                                ae_[data.Id].Visible = data.Disp;
                                ae_[data.Id].String = data.Text;
                            }

                            ButtonAct(2, auto_sell_rank_[2]);

                            //--------------------------------
                            // 星4
                            foreach (SellData data in select_data_4_)
                            {
                                ae_[data.Id].Visible = data.Disp;
                                ae_[data.Id].String = data.Text;
                            }

                            ButtonAct(3, auto_sell_rank_[3]);

                            //--------------------------------
                            // 星5
                            foreach (SellData data in select_data_5_)
                            {
                                ae_[data.Id].Visible = data.Disp;
                                ae_[data.Id].String = data.Text;
                            }

                            ButtonAct(4, auto_sell_rank_[4]);

                            ae_[48].String = OriginSysText.GetData("DIALOG_DROPWEAPON_TITLE").Text;
                            ae_[47].String = OriginSysText.GetData("DIALOG_WEAPON_STAR1").Text;
                            ae_[41].String = OriginSysText.GetData("DIALOG_WEAPON_STAR2").Text;
                            ae_[35].String = OriginSysText.GetData("DIALOG_WEAPON_STAR3").Text;
                            ae_[29].String = OriginSysText.GetData("DIALOG_WEAPON_STAR4").Text;
                            ae_[23].String = OriginSysText.GetData("DIALOG_WEAPON_STAR5").Text;

                            ae_[17].String = UserText.OK;
                            // Moving to PLAY instead of playing here means the animation starts
                            // one call after the labels are set.
                            state_ = State.PLAY;
                        }
                        break;

                    ///////////////////////////////
                    case State.PLAY:
                        ae_.Loop = true;
                        ae_.Play();

                        state_ = State.MAIN;
                        break;

                    ///////////////////////////////
                    case State.MAIN:
                        // 閉じるボタン
                        if (ae_[16].Tap)
                        {
                            // The close tap is checked first and the chain is if/else, so at most
                            // one tap is handled per call.
                            state_ = State.END;
                        }
                        else if (ae_[42].Tap) // 星1チェックボタン
                        {
                            result_ = true;

                            // Each tap flips the flag and immediately redraws that rank's pair
                            // through ButtonAct; nothing is saved yet.
                            auto_sell_rank_[0] = !auto_sell_rank_[0];
                            ButtonAct(0, auto_sell_rank_[0]);
                        }
                        else if (ae_[36].Tap) // 星2チェックボタン
                        {
                            result_ = true;

                            auto_sell_rank_[1] = !auto_sell_rank_[1];
                            ButtonAct(1, auto_sell_rank_[1]);
                        }
                        else if (ae_[30].Tap) // 星3チェックボタン
                        {
                            result_ = true;

                            auto_sell_rank_[2] = !auto_sell_rank_[2];
                            ButtonAct(2, auto_sell_rank_[2]);
                        }
                        else if (ae_[24].Tap) // 星4チェックボタン
                        {
                            result_ = true;

                            auto_sell_rank_[3] = !auto_sell_rank_[3];
                            ButtonAct(3, auto_sell_rank_[3]);
                        }
                        else if (ae_[18].Tap) // 星5チェックボタン
                        {
                            result_ = true;

                            auto_sell_rank_[4] = !auto_sell_rank_[4];
                            ButtonAct(4, auto_sell_rank_[4]);
                        }
                        break;

                    ///////////////////////////////
                    case State.END:
                        // Flags are written back to AutoSellSetting only when result_ shows a
                        // toggle happened; closing without any tap leaves the setting untouched.
                        if (result_)
                        {
                            for (int i = 0; i < auto_sell_rank_.Length; i++)
                            {
                                AutoSellSetting.GetInstance().SetAutoSell(i, auto_sell_rank_[i]);
                            }
                        }

                        // NONE matches no case, so after Done later calls only redraw.
                        state_ = State.NONE;                        
                        Done = true;
                        break;
                }

                // シーン
                Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
                // Drawing runs after the state step on each call that has layers, on the front
                // layer, and the layer is set back to main afterwards.
                ae_.Disp();
                Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
            }
        }

        private void ButtonAct(int rare, bool on)
        {
            // Returns without change when there are no layers; a rare outside 0 to 4 falls to
            // default and also does nothing.
            if (ae_ == null)
            {
                return;
            }

            switch (rare)
            {
                //--------------------------------
                // 星1
                case 0:
                    // Both the ON and OFF layers are hidden first so exactly one of them ends up
                    // shown, whatever was visible before.
                    ae_[select_data_1_[(int)SWITCH.ON].Id].Visible = false;
                    ae_[select_data_1_[(int)SWITCH.OFF].Id].Visible = false;

                    if (on)
                    {
                        ae_[select_data_1_[(int)SWITCH.ON].Id].Visible = true;
                        // The check button's Number mirrors the flag using the SWITCH value, 1 for
                        // on and 0 for off.
                        ae_[42].Number = (int)SWITCH.ON;
                    }
                    else
                    {
                        ae_[select_data_1_[(int)SWITCH.OFF].Id].Visible = true;
                        ae_[42].Number = (int)SWITCH.OFF;
                    }
                    break;
                //--------------------------------
                // 星2
                case 1:
                    // Star 2 follows the same hide-both-then-show-one pattern with check button
                    // 36; the cases below repeat it for stars 3 to 5.
                    ae_[select_data_2_[(int)SWITCH.ON].Id].Visible = false;
                    ae_[select_data_2_[(int)SWITCH.OFF].Id].Visible = false;

                    if (on)
                    {
                        ae_[select_data_2_[(int)SWITCH.ON].Id].Visible = true;
                        ae_[36].Number = (int)SWITCH.ON;
                    }
                    else
                    {
                        ae_[select_data_2_[(int)SWITCH.OFF].Id].Visible = true;
                        ae_[36].Number = (int)SWITCH.OFF;
                    }
                    break;
                //--------------------------------
                // 星3
                case 2:
                    ae_[select_data_3_[(int)SWITCH.ON].Id].Visible = false;
                    ae_[select_data_3_[(int)SWITCH.OFF].Id].Visible = false;
                    if (on)
                    {
                        ae_[select_data_3_[(int)SWITCH.ON].Id].Visible = true;
                        ae_[30].Number = (int)SWITCH.ON;
                    }
                    else
                    {
                        ae_[select_data_3_[(int)SWITCH.OFF].Id].Visible = true;
                        ae_[30].Number = (int)SWITCH.OFF;
                    }
                    break;
                //--------------------------------
                // 星4
                case 3:
                    ae_[select_data_4_[(int)SWITCH.ON].Id].Visible = false;
                    ae_[select_data_4_[(int)SWITCH.OFF].Id].Visible = false;
                    if (on)
                    {
                        ae_[select_data_4_[(int)SWITCH.ON].Id].Visible = true;
                        ae_[24].Number = (int)SWITCH.ON;
                    }
                    else
                    {
                        ae_[select_data_4_[(int)SWITCH.OFF].Id].Visible = true;
                        ae_[24].Number = (int)SWITCH.OFF;
                    }
                    break;
                //--------------------------------
                // 星5
                case 4:
                    ae_[select_data_5_[(int)SWITCH.ON].Id].Visible = false;
                    ae_[select_data_5_[(int)SWITCH.OFF].Id].Visible = false;
                    if (on)
                    {
                        ae_[select_data_5_[(int)SWITCH.ON].Id].Visible = true;
                        ae_[18].Number = (int)SWITCH.ON;
                    }
                    else
                    {
                        ae_[select_data_5_[(int)SWITCH.OFF].Id].Visible = true;
                        ae_[18].Number = (int)SWITCH.OFF;
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
