/*
 * Asks whether to hand a weapon to a hero, showing the hero's current power and attack next to the
 * values it would have with that weapon equipped. Update fills the labels and plays the opening
 * animation in one frame. It then waits for the give or keep button and sets Result and Done.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// 武器受け渡しウィンドウ
	///////////////////////////////////////////////////
	public class GiveWeaponWindow : PauseWindow {
		// コンストラクタ
		public GiveWeaponWindow( HeroData unit, OriginWeapon give ) : base( Id.Atlas.DIALOG, Id.Ae.GIVE ) {
			unit_   = unit;
			give_   = give;
			state_ = State.CREATE;
		}

		// ステート
		enum State {
			START,
			CREATE,
			WAIT,
			MAIN,
			END,
			NONE = -1
		};

		// ステート戻り値
		public bool Result { get; private set; }

		// ステート
		private State	state_ = State.NONE;
		// 武器があったユニット
		private HeroData	unit_  = null;
		// 渡す武器
		private OriginWeapon	give_  = null;

		// 更新
		public override void Update() {
			switch( state_ ) {
			case State.START:
				state_ = State.CREATE;
				break;
			case State.CREATE:
				// Proceeds only once the animation is ready and touch 0 is not pushed; otherwise
				// it retries on the next frame.
				if( ae_.Ready && !Garrimex.Touch.Push( 0 ) ) {
					// ユニット名
					ae_[id.UNIT_NAME_TOP].String = unit_.Name + OriginSysText.GetData("DIALOG_GIVE_INTO").Text;
					// アイテム名
					ae_[id.ITEM_NAME].String     =  give_.Name + OriginSysText.GetData("DIALOG_GIVE_TO").Text;
					// 確認文
					ae_[id.UNIT_NAME_BOTTOM].String = OriginSysText.GetData("DIALOG_GIVE_YOU").Text;
					// 戦力名
					ae_[id.NAME_POWER].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
					// 攻撃力名
					ae_[id.NAME_ATK].String   = OriginSysText.GetData("OG_COM_ATK").Text;
					// 戦力
					ae_[id.CUR_POWER].Number  = unit_.Power;
					// 戦力
					ae_[id.AF_POWER].Number   = unit_.GetEquipPower( give_ );
					// 攻撃力
					ae_[id.CUR_ATK].Number    = unit_.Attack;
					// 攻撃力
					ae_[id.AF_ATK].Number     = unit_.GetEquipAttack( give_ );
					// 渡さない
					ae_[id.GIVE_NO_TEXT].String  = UserText.NO;
					// 渡す
					ae_[id.GIVE_TEXT].String     = UserText.YES;
					// There is no WAIT step here, so the animation starts on the same frame the
					// labels are filled.
					ae_.Loop = false;
					ae_.Play();
					state_ = State.MAIN;
				}
				break;
			case State.MAIN:
				// Both buttons stop the animation and end the window; Result is true only for the
				// give button.
				if( ae_[id.GIVE_NO_BTN].Tap ) {
					ae_.Stop();
					state_ = State.END;
					Result = false;
					Done   = true;
				} else if( ae_[id.GIVE_BTN].Tap ) {
					ae_.Stop();
					Result = true;
					state_ = State.END;
					Done   = true;
				}
				break;
			}

			// 3D文字表示
			if( ae_ != null ) {
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}
		}
	}
}
