/*
 * Lets the player sell one item stack in lots of all, ten or one, and pays the sale price into
 * CommonData.Money on each sale. Update fills the labels in CREATE, plays the animation in WAIT
 * and applies one sale per tap in MAIN. Each sale then passes through DISP_UPDATE, which credits
 * the money and redraws the counts and button states before returning to MAIN. TotalUp accumulates
 * how many units were sold while the window was open, and the back button ends it.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// アイテム売却ウィンドウ
	///////////////////////////////////////////////////
	public class ItemSellWindow : OutGameWindow {
		// コンストラクタ
		public ItemSellWindow( ItemData data ) : base( Id.Atlas.ITEM_LIST, Id.Ae.SELL_DIALOG ) {
			data_   = data;
			state_  = State.CREATE;
			TotalUp = 0;
			// The icon loads asynchronously; CREATE assigns it if the load has already finished,
			// else MAIN does once it has.
			icon_   = Loader.Atlas.LoadAsync( data.Icon );
			// Replaces these three number layers with AeLayerNumberAbbr wrappers built from the
			// existing layers; this needs ae_, which the base constructor has already loaded.
			ae_[id.CUR_SUM_SELL]  = new AeLayerNumberAbbr( ae_[id.CUR_SUM_SELL] );
			ae_[id.SELL_10]       = new AeLayerNumberAbbr( ae_[id.SELL_10] );
			ae_[id.SELL_1]        = new AeLayerNumberAbbr( ae_[id.SELL_1] );
		}
		// ステート
		enum State {
			START,
			CREATE,
			WAIT,
			MAIN,
			SEND,
			DISP_UPDATE,
			END,
			NONE = -1
		};

		// 売却数
		public int TotalUp {
			get { return total_up_.Value; }
			private set { total_up_.Value = value; }
		}

		// ステート
		private State			state_        = State.NONE;
		// アイテムデータ
		private ItemData		data_         = null;
		// 画像
		private Garrimex.Atlas		icon_         = null;
		// 増額分
		private long			sell_cost_    = 0;
		// 売却数
		private SecurityInt		total_up_     = new SecurityInt( 0 );

		// 更新
		public override void Update() {
			switch( state_ ) {
			case State.CREATE:
				// 見出し名
				ae_[id.SELL_TEXT].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				// アイテム名
				ae_[id.ITEM_NAME].String = data_.Name;
				// 所持数
				ae_[id.ITEM_NUM].Number = data_.Num;
				// ランク
				ae_[id.RANK_NUM].Number = data_.Origin.Rank+1;
				// 説明テキスト
				ae_[id.EXPLAIN_TEXT].String = data_.Origin.Text;
				// For each sell block, the cost text and its My(1) and My(2) layers are hidden
				// when the lot can be sold and shown when it can't; the ten-lot needs Num >= 10,
				// the others Num > 0.
				if( data_.Num > 0 ) {
					// 全部売る
					ae_[id.SELL_ALL_NUM].Number = data_.Origin.SellPrice * data_.Num;
					ae_[id.SELL_ALL_NUM.My( 3 )].Number = data_.Num;
					ae_[id.SELL_ALL_TEXT].Visible = false;
					ae_[id.SELL_ALL_NUM.My( 1 )].Visible = false;
					ae_[id.SELL_ALL_NUM.My( 2 )].Visible = false;
				}else{
					ae_[id.SELL_ALL_NUM.My( 3 )].Number = 0;
					ae_[id.SELL_ALL_TEXT].Visible = true;
					ae_[id.SELL_ALL_NUM.My( 1 )].Visible = true;
					ae_[id.SELL_ALL_NUM.My( 2 )].Visible = true;
				}
				// 10売る
				ae_[id.SELL_TEN_TEXT].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				// Example: SellPrice 50 and Num 7 show 350 for all and 50 for one, while the
				// ten-lot shows 0 and its cost layers because 7 is below 10.
				long tensellcost = data_.Origin.SellPrice * 10;
				if( data_.Num >= 10 ) {
					ae_[id.SELL_TEN_NUM].Number = tensellcost;
					ae_[id.COST_TEN_TEXT].Visible = false;
					ae_[id.COST_TEN_NUM.My( 1 )].Visible = false;
					ae_[id.COST_TEN_NUM.My( 2 )].Visible = false;
				} else {
					ae_[id.SELL_TEN_NUM].Number = 0;
					ae_[id.COST_TEN_TEXT].Visible = true;
					ae_[id.COST_TEN_NUM.My( 1 )].Visible = true;
					ae_[id.COST_TEN_NUM.My( 2 )].Visible = true;
				}
				ae_[id.SELL_TEN_NUM.My( 1 )].Number = 10;
				// 売る
				ae_[id.SELL_ONE_TEXT].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				if( data_.Num > 0 ) {
					ae_[id.SELL_ONE_NUM].Number = data_.Origin.SellPrice;
					ae_[id.COST_ONE_TEXT].Visible = false;
					ae_[id.COST_ONE_NUM.My( 1 )].Visible = false;
					ae_[id.COST_ONE_NUM.My( 2 )].Visible = false;
				}else{
					ae_[id.SELL_ONE_NUM].Number = 0;
					ae_[id.COST_ONE_TEXT].Visible = true;
					ae_[id.COST_ONE_NUM.My( 1 )].Visible = true;
					ae_[id.COST_ONE_NUM.My( 2 )].Visible = true;
				}
				ae_[id.SELL_ONE_NUM.My( 1 )].Number = 1;
				// 1売る
				ae_[id.SELL_ONE_T_TEXT].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				// 所持金
				ae_[id.MONEY_NUM].Number = ( CommonData.Money > OriginInitial.GetLong( "MoneyDispMax" ) )
				? OriginInitial.GetLong( "MoneyDispMax" ) : CommonData.Money;
				// 画像表示
				if( icon_.Ready ) { ae_[id.ICON].Texture = icon_[ 0 ]; }
				// もどる
				ae_[id.BACK_BTN_TEXT].String = UserText.BACK;
				// The money line above shows the MoneyDispMax setting whenever CommonData.Money
				// exceeds it; the stored money is not changed.
				state_ = State.WAIT;
				break;
			case State.WAIT:
				ae_.Loop = false;
				ae_.Play();		// ゲーム中ウィンドウ開きパターン
				state_ = State.MAIN;
				break;
			case State.MAIN:
				if( icon_.Ready ) { ae_[id.ICON].Texture = icon_[ 0 ]; }
				// Only one action is taken per frame, checked in the order back, all, ten, one; a
				// sell button whose stock condition fails is ignored.
				if( ae_[id.BACK_BTN].Tap ) {
					// 元に戻る
					ae_.Stop();
					state_ = State.END;
				} else
				// ボタンを押した数に応じて売却額を増やし、所持数を減らす
				if( ae_[id.SELL_ALL_BTN].Tap && data_.Num > 0 ) {
					// 全部売る場合
					sell_cost_ = data_.Origin.SellPrice * data_.Num;
					// The cost is computed before Num is cleared, because it multiplies by the
					// remaining count.
					TotalUp   += data_.Num;
					data_.Num  = 0;
					state_     = State.DISP_UPDATE;
				} else
				if( ae_[id.SELL_TEN_BTN].Tap && data_.Num >= 10 ) {
					// 10ずつ売る場合
					sell_cost_ = data_.Origin.SellPrice * 10;
					TotalUp   += 10;
					// Example: Num 12 and SellPrice 50 give sell_cost_ 500, raise TotalUp by 10
					// and leave Num 2, after which DISP_UPDATE disables the ten-lot.
					data_.Num -= 10;
					state_     = State.DISP_UPDATE;
				} else
				if( ae_[id.SELL_ONE_BTN].Tap && data_.Num > 0 ) {
					// 1つ売る場合
					sell_cost_ = data_.Origin.SellPrice;
					TotalUp   += 1;
					data_.Num -= 1;
					state_     = State.DISP_UPDATE;
				}
				break;
			case State.DISP_UPDATE:
				// Credits the single pending sale and resets it, so each pass through MAIN adds
				// money at most once.
				CommonData.Money += sell_cost_;
				sell_cost_        = 0;
				
				// 売れる数を更新
				ae_[id.ITEM_NUM].Number = data_.Num;
				
				if( data_.Num > 0 ) {
					// 全部売る
					ae_[id.SELL_ALL_NUM].Number = data_.Origin.SellPrice * data_.Num;
					ae_[id.SELL_ALL_NUM.My( 3 )].Number = data_.Num;
					ae_[id.SELL_ALL_TEXT].Visible = false;
					ae_[id.SELL_ALL_NUM.My( 1 )].Visible = false;
					ae_[id.SELL_ALL_NUM.My( 2 )].Visible = false;
				}else{
					ae_[id.SELL_ALL_NUM].Number = 0;
					ae_[id.SELL_ALL_NUM.My( 3 )].Number = 0;
					ae_[id.SELL_ALL_TEXT].Visible = true;
					ae_[id.SELL_ALL_NUM.My( 1 )].Visible = true;
					ae_[id.SELL_ALL_NUM.My( 2 )].Visible = true;
				}
				// 10売る
				tensellcost = data_.Origin.SellPrice * 10;
				if( data_.Num >= 10 ) {
					ae_[id.COST_TEN_TEXT].Visible = false;
					ae_[id.COST_TEN_NUM.My( 1 )].Visible = false;
					ae_[id.COST_TEN_NUM.My( 2 )].Visible = false;
					ae_[id.SELL_TEN_NUM].Number = tensellcost;
				} else {
					ae_[id.COST_TEN_TEXT].Visible = true;
					ae_[id.COST_TEN_NUM.My( 1 )].Visible = true;
					ae_[id.COST_TEN_NUM.My( 2 )].Visible = true;
					ae_[id.SELL_TEN_NUM].Number = 0;
				}
				// 売る
				if( data_.Num > 0 ) {
					ae_[id.COST_ONE_TEXT].Visible = false;
					ae_[id.COST_ONE_NUM.My( 1 )].Visible = false;
					ae_[id.COST_ONE_NUM.My( 2 )].Visible = false;
					ae_[id.SELL_ONE_NUM].Number = data_.Origin.SellPrice;
				}else{
					ae_[id.COST_ONE_TEXT].Visible = true;
					ae_[id.COST_ONE_NUM.My( 1 )].Visible = true;
					ae_[id.COST_ONE_NUM.My( 2 )].Visible = true;
					ae_[id.SELL_ONE_NUM].Number = 0;
				}
				// 所持金を更新
				ae_[id.MONEY_NUM].Number = ( CommonData.Money > OriginInitial.GetLong( "MoneyDispMax" ) )
				? OriginInitial.GetLong( "MoneyDispMax" ) : CommonData.Money;
				state_ = State.MAIN;
				break;
			case State.END:
				ae_.Stop();
				// Stops the animation, drops the icon reference and sets Done; the state stays
				// END.
				icon_ = null;
				Done = true;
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
