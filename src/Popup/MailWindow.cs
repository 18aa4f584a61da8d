/*
 * Shows a mail with its reward and asks whether to accept it, reporting the answer through Result
 * once Done is set. Update draws the animation, waits for it and for the mail data, fills in the
 * texts and starts loading the reward icon. It plays the opening only once that icon is ready.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// メールウィンドウ
	///////////////////////////////////////////////////
	public class MailWindow : PauseWindow {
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

		// 報酬アイコン
		private Garrimex.Atlas	icon_atlas_ = null;
		// メールデータ
		private MailData	data_ = null;
		// ステート
		private State		state_ = State.NONE;

		// コンストラクタ
		public MailWindow( MailData data ) : base( Id.Atlas.MAIL, Id.Ae.MAIL_DIALOG ) {
			data_  = data;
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
			case State.START:
				if( ae_.Ready ) {
					// With null data the window stays in START.
					if( data_ != null ) {
						Result = false;
						state_ = State.CREATE;
					}
				}
				break;
			case State.CREATE:
				ae_[id.TITLE_TEXT].String = data_.Title;
				ae_[id.DESCRIPTION_TEXT].String = data_.Text;
				ae_[id.QUESTION_TEXT].String = OriginSysText.GetData( "MAIL_MESSAGE_ASK_PRESENT" ).Text;
				ae_[id.YES_TEXT].String = UserText.YES;
				ae_[id.NO_TEXT].String = UserText.NO;
				// アイテムのアイコン
				icon_atlas_ = Loader.Atlas.LoadAsync( data_.Reward.Icon );

				// 数量テキスト
				ae_[id.NUM_TEXT].String = data_.Reward.Param.ToString();

				state_ = State.WAIT;
				break;
			case State.WAIT:
				// The animation plays and the icon is assigned on the same frame the atlas becomes
				// ready, so the window never opens without its icon.
				if( icon_atlas_ != null && icon_atlas_.Ready ) {
					ae_.Loop = false;
					ae_.Play();			// ゲーム中ウィンドウ開きパターン
					state_ = State.MAIN;
					ae_[id.AWARD_ICON].Texture = icon_atlas_[0];
				}
				break;
			case State.MAIN:
				// Either button stops the animation; only YES sets Result to true.
				if( ae_[id.NO_BTN].Tap ) {
					ae_.Stop();
					state_ = State.END;
					Result = false;
					Done   = true;
				} else if( ae_[id.YES_BTN].Tap ) {
					ae_.Stop();
					state_ = State.END;
					Result = true;
					Done   = true;
				}
				break;
			}
		}
	}
}
