/*
 * Confirms levelling up a hero, or a weapon that also consumes an item, and reports the outcome
 * through TotalUp and BuyCost. Each constructor records its case in type_. Update draws the
 * animation first each frame, then waits for it to be ready, fills in the description, the cost
 * and the remaining money, plays it, and waits for OK or Cancel. On OK the window changes the
 * hero, weapon and item data, but it never changes CommonData.Money itself.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// レベルアップウィンドウ
	///////////////////////////////////////////////////
	public class LevelUpWindow : OutGameWindow {
		// 種類
		enum Type {
			HERO, ITEM
		};

		// ステート
		enum State {
			START,
			CREATE,
			WAIT,
			MAIN,
			END,
			NONE = -1
		};

		// 追加数
		public int TotalUp {
			get { return total_up_.Value; }
			private set { total_up_.Value = value; }
		}

		// 消費額
		public long BuyCost { get; private set; }

		// ステート
		private State			state_        = State.NONE;
		// 種類
		private Type			type_;
		// コスト
		private int				cost_;
		// ユニットデータ
		private HeroData		hero_data_ = null;
		// 武器データ
		private WeaponData		weapon_data_ = null;
		// アイテムデータ
		private ItemData		item_data_ = null;
		/// <summary>
		/// Backs TotalUp; it stays 0 unless OK is pressed.
		/// </summary>
		private SecurityInt		total_up_     = new SecurityInt( 0 );

		// コンストラクタ
		public LevelUpWindow( HeroData data, int cost )
			: base( Id.Atlas.UNIT, Id.Ae.LEVELUP_DIALOG ) {
			type_  = Type.HERO;
			hero_data_  = data;
			cost_  = cost;
			BuyCost = 0;
			TotalUp = 0;
			state_ = State.START;
		}

		// コンストラクタ
		public LevelUpWindow( WeaponData data, ItemData item, int cost ) 
			: base( Id.Atlas.UNIT, Id.Ae.LEVELUP_DIALOG ) {
			type_  = Type.ITEM;
			weapon_data_  = data;
			item_data_    = item;
			cost_  = cost;
			BuyCost = 0;
			TotalUp = 0;
			state_ = State.START;
		}

		// 更新
		public override void Update() {
			if( ae_ != null ) {
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}
			
			switch( state_ ) {
			case State.START:		// ユニットレベルアップ画面ポップ時はこっちに入る
				// START and CREATE both wait for the animation to be ready; the return in CREATE
				// only skips the rest of this frame, because drawing has already run.
				if( ae_.Ready ) {
					state_ = State.CREATE;
				}
				break;
			case State.CREATE:
				if( !ae_.Ready ) { return; }

				// Set before the labels are filled, so the next frame plays the animation.
				state_ = State.WAIT;
				// 初期化
				ae_[id.TITLE_TEXT].String  = OriginSysText.GetData( "DIALOG_HERO_LVUP_TITLE" ).Text;
				// はい
				ae_[id.YES_BTN.My(1)].String = UserText.YES;
				// やめておく
				ae_[id.NO_BTN.My(1)].String = UserText.BACK;

				switch( type_ ) {
				case Type.HERO:
					ae_[id.DESCRIPTION_TEXT].String = string.Format( OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT1" ).Text, cost_ );
					// 消費額
					long hero_cost = GameCalc.HeroLvUpCost( hero_data_, cost_ );
					ae_[id.COST_TEXT].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT2" ).Text;
					ae_[id.COST_NUM.My(1)].String = hero_cost.ToString();
					// 消費後所持金
					ae_[id.AFTER_MONEY_TEXT].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT3" ).Text;
					// Remaining money is the current money minus the cost with no clamping, so 100
					// held and a cost of 300 shows -200.
					ae_[id.AFTER_MONEY_NUM.My(1)].String  = ( CommonData.Money - hero_cost ).ToString();
					break;
				case Type.ITEM:
					string description = string.Format( OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT1" ).Text, cost_ );

					// Appends the item's name, the held count and cost_ on a new line, for example
					// "name x 3 / 5" for 3 held and a cost_ of 5.
					description += "\n\n" + item_data_.Name + " x " + item_data_.Num.ToString() + " / " + cost_.ToString();

					ae_[id.DESCRIPTION_TEXT].String = description;
					// 消費額
					long weapon_cost = GameCalc.WeaponLvUpCost( weapon_data_, cost_ );
					ae_[id.COST_TEXT].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT2" ).Text;
					ae_[id.COST_NUM.My(1)].String = weapon_cost.ToString();
					// 消費後所持金
					ae_[id.AFTER_MONEY_TEXT].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT3" ).Text;
					ae_[id.AFTER_MONEY_NUM.My(1)].String  = ( CommonData.Money - weapon_cost ).ToString();
					break;
				}
				break;
			case State.WAIT:
				ae_.Loop = false;
				ae_.Play();			// ゲーム中ウィンドウ開きパターン
				state_ = State.MAIN;
				break;
			case State.MAIN:
				// Cancel leaves BuyCost and TotalUp at 0.
				if( ae_[id.CANCEL_BTN].Tap ) {
					ae_.Stop();
					state_ = State.END;
					Done   = true;
				}else
				if( ae_[id.OK_BTN].Tap ) {
					ae_.Stop();
					state_ = State.END;
					Done   = true;
					switch( type_ ) {
					case Type.HERO:
						// BuyCost is computed from the data before LevelUp is applied to it; cost_
						// is passed both as the LevelUp amount and as TotalUp.
						BuyCost = GameCalc.HeroLvUpCost( hero_data_, cost_ );
						hero_data_.LevelUp( cost_ );
						TotalUp = cost_;
						break;
					case Type.ITEM:
						BuyCost = GameCalc.WeaponLvUpCost( weapon_data_, cost_ );
						item_data_.Num -= cost_;
						weapon_data_.LevelUp( cost_ );
						TotalUp = cost_;
						break;
					}
				}
				break;
			}
		}
	}
}
