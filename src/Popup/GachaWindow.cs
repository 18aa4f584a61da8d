/*
 * Shows a confirmation dialog for spending coins on a gacha draw, and can open a web view that
 * lists the draw's rates. Update runs a state machine each frame: CREATE fills the labels once the
 * animation is ready, WAIT plays it, and MAIN reads the three buttons. The RATE_* states open a
 * web view, poll its callback and close it before returning to MAIN. Result reports the choice
 * once Done is set, while ViewOpen and ViewDone tell outside code whether the rate view is
 * showing.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// ガチャウィンドウ
	///////////////////////////////////////////////////
	public class GachaWindow : PauseWindow {
		// コンストラクタ
		public GachaWindow( ShopData shop_data ) : base( Id.Atlas.SHOP, Id.Ae.GACHA_DIALOG ) {
			// Starts at CREATE, so START is passed over; ViewDone begins true because no rate view
			// is open yet.
			state_             = State.CREATE;
			shop_data_         = shop_data;
			ViewOpen           = false;
			ViewDone           = true;
		}

		// ステート戻り値
		public bool Result { get; private set; }

		// ガチャレート画面表示戻り値
		public bool ViewOpen { get; private set; }

		// ガチャレート画面表示終了
		public bool ViewDone { get; private set; }

		// ステート
		enum State {
			START,
			CREATE,
			WAIT,
			MAIN,
			RATE_OPEN,
			RATE_WAIT,
			RATE_END,
			END,
			NONE = -1
		};

		// ステート
		private State	state_ = State.NONE;

		// ショップデータ
		private ShopData shop_data_ = null;

		// 購入完了フラグ
		bool purchase_ = false;

		// Webビューコールバック
		class CallBackJson {
			/// <summary>
			/// Holds the "result" field of the JSON string the web view hands back.
			/// </summary>
			public	int	result;
		}

		// Webビュー承認結果
		enum CallBackState {
			STATE_READ = 0
		}

		// アイコン画像
		Garrimex.Atlas	icon_atlas_ = null;
		// ガチャウィンドウ
		OneWindow	win1_ = null;
		// Webビュー承認結果
		CallBackState	callback_state_ = CallBackState.STATE_READ;

		//ガチャレート表示用URL
		private const string HERO_RATE_VIEW = "Gacha/hero_rate";
		private const string WEAPON_RATE_VIEW = "Gacha/weapon_rate";

		// 更新
		public override void Update() {
			// アイコンの画像設定
			if( ae_ != null && ae_.Ready && ae_[id.ICON].Texture == null ) {
				// The icon atlas is requested in CREATE; this block fills the cleared icon on the
				// first frame the atlas is ready and leaves it alone afterward.
				if( icon_atlas_ != null && icon_atlas_.Ready ) {
					ae_[id.ICON].Texture = icon_atlas_[0];
				}
			}
			
			switch( state_ ) {
			case State.START:
                state_ = State.CREATE;
				break;
			case State.CREATE:
				if( ae_ != null && ae_.Ready ) {
					// Labels are filled only on a frame when touch 0 is not pushed; until then the
					// state stays CREATE.
					if( !Garrimex.Touch.Push( 0 ) ) {
						// コイン名称
						ae_[id.SMILE_NAME].String = OriginSysText.GetData ("DIALOG_COM_USE_SX_COIN").Text;
						icon_atlas_ = Loader.Atlas.LoadAsync (OriginShop.GetData (shop_data_.Label).Icon);
						ae_[id.ICON].Texture =null;

						// ガチャ名
						ae_[id.GACHA_NAME].String = shop_data_.Name;
						// 所持Sx
						ae_[id.SMILE_NUM].Number = CommonData.SmileCoin;
						// 消費後残Sx
						ae_[id.AFTER_SMILE_NUM].Number = CommonData.SmileCoin - shop_data_.Cost;
						// 使用Sx
						ae_[id.USE_SMILE_TEXT].String = OriginSysText.GetData("DIALOG_SHOP_USE_SX_COIN").Text;
						// いいえ
						ae_[id.CANCEL_BTN.My( 1 )].String = UserText.NO;
						// はい
						ae_[id.OK_BTN.My( 1 )].String = UserText.YES;
						// 確率
						ae_[id.RATE_BTN.My( 1 )].String = OriginSysText.GetData("DIALOG_SHOP_RATE").Text;
						state_ = State.WAIT;
					}
				}
				break;
			case State.WAIT:
				ae_.Loop = false;
				ae_.Play();		// ゲーム中ウィンドウ開きパターン
				state_ = State.MAIN;
				break;
			case State.MAIN:
				// ガチャをキャンセルする場合
				if( ae_[id.CANCEL_BTN].Tap ) {
					// Cancel takes precedence over OK on the same frame; both go to END, which
					// stops the animation and sets Done.
					Result = false;
					state_ = State.END;
				} else
				// ガチャを実行する場合
				if( ae_[id.OK_BTN].Tap ) {
					Result = true;
					state_ = State.END;
				} else
				// 確率表示ボタンが押された場合
				if( ae_[id.RATE_BTN].Tap ) {
					ViewOpen = true;
					ViewDone = false;
					state_ = State.RATE_OPEN;
				}
				break;
			case State.RATE_OPEN:
				{
					string web_view_url = string.Empty;
				// SPM_WEAPON_A selects WEAPON_RATE_VIEW; SPM_HERO_A and every other mode select
				// HERO_RATE_VIEW.
				if (shop_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A)
					{
						web_view_url = HERO_RATE_VIEW;
					}
				else if (shop_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A)
				   {
						web_view_url = WEAPON_RATE_VIEW;
					}
				else
				    {
						 web_view_url = HERO_RATE_VIEW;
					}

				Main.Pause = true;
				WebViewManager.Init();
				// The chosen path goes after Garrimex.ServerUrl.WEB, with the language and shop
				// label added as query parameters, and the view is sized to cover the full
				// display.
				WebViewManager.OpenWebView( Garrimex.ServerUrl.WEB + web_view_url + "?lang="  + CommonData.Language + "&label=" + shop_data_.Label );
				WebViewManager.SetRect( new Vector2( 0, 0 ), new Vector2( Garrimex.Define.DISP_W, Garrimex.Define.DISP_H ) );
				state_ = State.RATE_WAIT;
				}
				break;
			case State.RATE_WAIT:
				if( WebViewManager.call_back_ != null ) {
					CallBackJson response = JsonUtility.FromJson< CallBackJson >( WebViewManager.call_back_ );

					// Polled each frame; only result 0 (STATE_READ) moves to RATE_END, and any
					// other value keeps the state in RATE_WAIT.
					callback_state_ = ( CallBackState )( response.result );
					switch( callback_state_ ) {
					case CallBackState.STATE_READ:
						// 読了
						state_ = State.RATE_END;
						break;
					}
				}
				break;
			case State.RATE_END:
				WebViewManager.CloseWebView();
				ViewOpen = false;
				ViewDone = true;
				Main.Pause = false;
				state_ = State.MAIN;
				break;
			case State.END:
				ae_.Stop();
				state_ = State.NONE;
				Done = true;
				break;
			}

			// 3D文字表示
			if( ae_ != null ) {
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp ();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}
		}
	}
}
