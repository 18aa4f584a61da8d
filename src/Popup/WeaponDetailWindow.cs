/*
 * Shows one weapon's details and lets the player level it up 1, 10 or 100 times with money and
 * level-up items. The constructor starts loading the weapon and material icons, and WAIT attaches
 * them as they become ready. In MAIN, a tap on an affordable button opens a LevelUpWindow that
 * this window updates itself. When that window is done, its cost is taken from money, its level-up
 * count is added to TotalUp and the display is refreshed. UpdateAe recomputes the costs and the
 * button overlays after each change.
 */
using System;
using UnityEngine;

namespace Popup
{
	public class WeaponDetailWindow : OutGameWindow
	{
		private State state_ = State.NONE;
		/// <summary>
		/// Running total of levels gained through every LevelUpWindow opened from this window, read
		/// through TotalUp.
		/// </summary>
		private SecurityInt total_up_ = new SecurityInt(0);
		private LevelUpWindow win_;
		private WeaponData data_;
		private Garrimex.Atlas icon_;
		private Garrimex.Atlas item_icon_;
		private long buy_cost_;
		private ItemData item_;

		public int TotalUp
		{
			get { return this.total_up_.Value; }
			private set { this.total_up_.Value = value; }
		}

		private enum State
		{
			START = 0,
			CREATE,
			WAIT,
			MAIN,
			WINDOW,
			END,

			NONE = -1
		}

		public WeaponDetailWindow(WeaponData data)
			: base(Id.Atlas.ITEM_LIST, Id.Ae.WEAPON_DIALOG)
		{
			// These four layers receive money and cost values in UpdateAe and are wrapped in
			// AeLayerNumberAbbr before any value is set.
			ae_[60] = new AeLayerNumberAbbr(ae_[60]);
			ae_[65] = new AeLayerNumberAbbr(ae_[65]);
			ae_[63] = new AeLayerNumberAbbr(ae_[63]);
			ae_[61] = new AeLayerNumberAbbr(ae_[61]);

			data_ = data;
			state_ = State.CREATE;
			TotalUp = 0;
			// The material is the weapon's own level-up item; both icon loads begin here, before
			// the first Update.
			item_ = ItemData.GetData(data_.Origin.LvUpItem.Label);
			icon_ = Loader.Atlas.LoadAsync(data.Icon);
			item_icon_ = Loader.Atlas.LoadAsync(item_.Icon);
		}

		public override void Update()
		{
			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}

			switch (state_)
			{
				case State.START:
					{
						state_ = State.CREATE;
					}
					break;

				case State.CREATE:
					{
						// アニメーションデータの読み込みが完了しているか？
						if (ae_.Ready && !Garrimex.Touch.Push(0))
						{
							var weapon = OriginWeapon.GetData(data_.Label);

							ae_[83].String = OriginSysText.GetData("DIALOG_WEAPON_DETAIL").Text;
							ae_[82].String = data_.Name;
							ae_[80].String = OriginSysText.GetData("OG_ITEM_TYPE").Text;
							ae_[81].String = weapon.TypeStr;
							ae_[78].String = OriginSysText.GetData("DIALOG_HERO_POWER").Text;
							ae_[77].Number = weapon.Rare;

							ae_[75].String = OriginSysText.GetData("DIALOG_WEAPON_LEVEL_UP").Text;
							ae_[73].String = item_.Name;
							ae_[72].Number = item_.Num;
							ae_[71].Number = 1;

							// Layers 45, 47 and 67 to 69 are hidden during setup.
							ae_[69].Visible = false;
							ae_[68].Visible = false;
							ae_[67].Visible = false;

							ae_[47].Visible = false;
							ae_[45].Visible = false;

							ae_[66].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL1").Text;
							ae_[64].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL10").Text;
							ae_[62].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL100").Text;

							ae_[76].Number = data_.Lv;
							ae_[17].String = UserText.BACK;

							UpdateAe();

							state_ = State.WAIT;
						}
					}
					break;

				case State.WAIT:
					{
						// Each icon is attached as soon as it is ready. Play is called on every
						// Update spent here, and MAIN starts only when both icons are ready.
						if (icon_.Ready)
						{
							ae_[53].Texture = icon_[0];
						}
						if(item_icon_.Ready)
						{
							ae_[74].Texture = item_icon_[0];
						}

						ae_.Loop = false;
						ae_.Play();

						state_ = icon_.Ready && item_icon_.Ready ? State.MAIN : State.WAIT;
					}
					break;

				case State.MAIN:
					{
						if (ae_[16].Tap)
						{
							ae_.Stop();
							state_ = State.END;
						}
						// 1回
						else if (ae_[28].Tap && IsCostEnough(1) && IsCostMaterial(1))
						{
							win_ = new LevelUpWindow(data_, item_, 1);
							state_ = State.WINDOW;
						}
						// 10回
						else if (ae_[27].Tap && IsCostEnough(10) && IsCostMaterial(10))
						{
							win_ = new LevelUpWindow(data_, item_, 10);
							state_ = State.WINDOW;
						}
						// 100回
						else if (ae_[26].Tap && IsCostEnough(100) && IsCostMaterial(100))
						{
							win_ = new LevelUpWindow(data_, item_, 100);
							state_ = State.WINDOW;
						}
					}
					break;

				case State.WINDOW:
					{
						// The child window is updated from here, so this window's buttons are not
						// checked until it is done.
						win_.Update();
						if (win_.Done)
						{
							// 所持金を抑える
							CommonData.Money -= win_.BuyCost;
							// 育てた回数を足す
							TotalUp += win_.TotalUp;
							ae_[76].Number = data_.Lv;
							UpdateAe();

							// The child window is deleted and dropped before returning to MAIN, so
							// the next tap creates a new one.
							win_.Delete();
							win_ = null;
							state_ = State.MAIN;
						}
					}
					break;

				case State.END:
					{
						// 再生をストップ
						ae_.Stop();

						icon_ = null;
						this.Done = true;
					}
					break;
			}
		}

		/// <summary>
		/// 所持金をチェックします
		/// </summary>
		/// <param name="lv"></param>
		private bool IsCostEnough(int lv)
		{
            // Compares money with GameCalc.WeaponLvUpCost for lv levels from the current level,
            // e.g. 500 money against a cost of 600 gives false.
            return CommonData.Money >= GameCalc.WeaponLvUpCost(data_, lv);
        }

		/// <summary>
		/// Redraws the level, power, material count, the 1/10/100 level costs and money from
		/// current data; it must run after any change to money, items or level.
		/// </summary>
		private void UpdateAe()
		{
			ae_[76].Number = data_.Lv;
			ae_[79].Number = data_.Power;
			ae_[72].Number = item_.Num;

			long lv100 = GameCalc.WeaponLvUpCost(data_, 100);
			long lv10 = GameCalc.WeaponLvUpCost(data_, 10);
			long lv1 = GameCalc.WeaponLvUpCost(data_, 1);
			ae_[65].Number = lv1;
			ae_[63].Number = lv10;
			ae_[61].Number = lv100;

			// Money is shown capped at the MoneyDispMax setting, e.g. a cap of 9999 with 12000
			// money shows "9999".
			ae_[60].String = (CommonData.Money > OriginInitial.GetLong("MoneyDispMax")) ? OriginInitial.GetLong("MoneyDispMax").ToString() : CommonData.Money.ToString();
            // Each overlay group shows when its level count fails the money or material check and
            // hides when it passes: layers 36 to 38 for 100 levels, 39 to 41 for 10 and 42 to 44
            // for 1.
            if (IsCostEnough(100) && IsCostMaterial(100))
            {
                ae_[38].Visible = false;
                ae_[37].Visible = false;
                ae_[36].Visible = false;
            }
            else
            {
                ae_[38].Visible = true;
                ae_[37].Visible = true;
                ae_[36].Visible = true;
            }
            // ボタン表示、および動作判定をしたり、しなかったり
            if (IsCostEnough(10) && IsCostMaterial(10))
            {
                ae_[41].Visible = false;
                ae_[40].Visible = false;
                ae_[39].Visible = false;
            }
            else
            {
                ae_[41].Visible = true;
                ae_[40].Visible = true;
                ae_[39].Visible = true;
            }
            // ボタン表示、および動作判定をしたり、しなかったり
            if (IsCostEnough(1) && IsCostMaterial(1))
            {
                ae_[44].Visible = false;
                ae_[43].Visible = false;
                ae_[42].Visible = false;
            }
            else
            {
                ae_[44].Visible = true;
                ae_[43].Visible = true;
                ae_[42].Visible = true;
            }
        }

		/// <summary>
		/// 必要個数をチェックします。
		/// </summary>
		/// <returns></returns>
		private bool IsCostMaterial(int lv)
		{
			// One material item is needed per level, e.g. holding 7 items allows 1 level but not
			// 10.
			if (item_.Num >= lv)
			{
				return true;
			}
			return false;
		}

	}
}
