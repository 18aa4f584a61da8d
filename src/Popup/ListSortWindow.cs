/*
 * Edits the sort settings for the hero list or the weapon list: the sort key (level, rarity,
 * attack or HP), the direction and an all/party filter. The constructor loads the three values
 * from SortData under BRAVE or ITEM. START writes the label texts and initial visibility from the
 * three SellData tables, then lets the three ButtonAct helpers mark the current choices. MAIN
 * updates the values and their highlights on each tap, and END writes them back to SortData,
 * re-sorts the matching tab and sets Done.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// リスト並び替えウィンドウ
	///////////////////////////////////////////////////
	public class ListSortWindow : OutGameWindow {
		// ステート
		private State		state_;
		// リストのタイプ
		public ListType		list_type_;

		// 適用リストタイプ
		public enum ListType {
			HERO,
			WEAPON
		};

		// 並び替え設定
		private int				type_;
		private int				order_;
		private int				sortie_;

		// 表示データ
		private readonly SellData[] select_data_ = new SellData[] {
			new SellData( false, id.ANY_TEXT_LV, OriginSysText.GetData( "INGAME_SORT_LV" ).Text ),
			new SellData( false, id.ANY_TEXT_RARE, OriginSysText.GetData( "INGAME_SORT_RARE" ).Text ),
			new SellData( false, id.ANY_TEXT_ATK, OriginSysText.GetData( "INGAME_SORT_ATK" ).Text ),
			new SellData( false, id.ANY_TEXT_HP, OriginSysText.GetData( "INGAME_SORT_HP" ).Text ),
			new SellData( true, id.ANY_TEXT_LV_ON, OriginSysText.GetData( "INGAME_SORT_LV" ).Text ),
			new SellData( true, id.ANY_TEXT_RARE_ON, OriginSysText.GetData( "INGAME_SORT_RARE" ).Text ),
			new SellData( true, id.ANY_TEXT_ATK_ON, OriginSysText.GetData( "INGAME_SORT_ATK" ).Text ),
			new SellData( true, id.ANY_TEXT_HP_ON, OriginSysText.GetData( "INGAME_SORT_HP" ).Text ),
		};
		
		/// <summary>
		/// As in select_data_ above, the entries with Disp false come first and are toggled by
		/// index in the ButtonAct helpers, while the _ON entries keep Disp true; all three tables
		/// read OriginSysText as the window is constructed.
		/// </summary>
		private readonly SellData[] highlow_data_ = new SellData[] {
			new SellData( false, id.ANY_TEXT_UP, OriginSysText.GetData( "INGAME_SORT_UP" ).Text ),
			new SellData( false, id.ANY_TEXT_DOWN, OriginSysText.GetData( "INGAME_SORT_DOWN" ).Text ),
			new SellData( true, id.ANY_TEXT_UP_ON, OriginSysText.GetData( "INGAME_SORT_UP" ).Text ),
			new SellData( true, id.ANY_TEXT_DOWN_ON, OriginSysText.GetData( "INGAME_SORT_DOWN" ).Text ),
		};
		
		private readonly SellData[] sortie_data_ = new SellData[] {
			new SellData( false, id.ANY_TEXT_ALL, OriginSysText.GetData( "INGAME_SORT_ALL" ).Text ),
			new SellData( false, id.ANY_TEXT_PARTY, OriginSysText.GetData( "INGAME_SORT_PARTY" ).Text ),
			new SellData( true, id.ANY_TEXT_ALL_ON, OriginSysText.GetData( "INGAME_SORT_ALL" ).Text ),
			new SellData( true, id.ANY_TEXT_PARTY_ON, OriginSysText.GetData( "INGAME_SORT_PARTY" ).Text ),
		};
		
		// レベルボタン
		enum SelectButton {
			LV,
			RARE,
			ATK,
			HP
		};
		
		// 高低ボタン
		enum HighLowButton {
			HIGH,
			LOW
		};
		
		// 出場ボタン
		enum SortieButton {
			OFF,
			ON
		};
		
		// ボタンアクション
		public enum ButtonAct {
			OFF,
			ON
		}
		
		// ステート
		enum State {
			START,
			PLAY,
			MAIN,
			END
		}

		/// <summary>
		/// Disp is the visibility START applies, Id is the layer, and Text is the label written to
		/// that layer.
		/// </summary>
		struct SellData {
			public bool		Disp;
			public int		Id;
			public string	Text;
			public SellData ( bool disp, int id, string text ) {
				Disp	= disp;
				Id		= id;
				Text	= text;
			}
		}
		
		/// <summary>
		/// Loads the saved settings for the requested list; BRAVE holds the hero list's values and
		/// ITEM holds the weapon list's.
		/// </summary>
		public ListSortWindow( ListType type )
			: base( Id.Atlas.UNIT, Id.Ae.SORT_DIALOG ) {
			list_type_  = type;
			state_ = State.START;
			switch( list_type_ ) {
			case ListType.HERO:
				type_   = SortData.GetValue( SortData.LABEL.BRAVE, SortData.ITEM.TYPE );
				order_  = SortData.GetValue( SortData.LABEL.BRAVE, SortData.ITEM.ORDER );
				sortie_ = SortData.GetValue( SortData.LABEL.BRAVE, SortData.ITEM.ALL );
				break;
			case ListType.WEAPON:
				type_   = SortData.GetValue( SortData.LABEL.ITEM, SortData.ITEM.TYPE );
				order_  = SortData.GetValue( SortData.LABEL.ITEM, SortData.ITEM.ORDER );
				sortie_ = SortData.GetValue( SortData.LABEL.ITEM, SortData.ITEM.ALL );
				break;
			}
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
				if( ae_.Ready && !Garrimex.Touch.Push( 0 ) ) {
					// Each table is applied before its helper runs, so the helper's visibility
					// choices override the Disp defaults for the entries it controls.
					foreach( SellData data in select_data_ ) {
						ae_[data.Id].Visible = data.Disp;
						ae_[data.Id].String  = data.Text;
					}
					SelectButtonAct( type_ );
					
					foreach( SellData data in highlow_data_ ) {
						ae_[data.Id].Visible = data.Disp;
						ae_[data.Id].String  = data.Text;
					}
					HighLowButtonAct( order_ );
					
					foreach( SellData data in sortie_data_ ) {
						ae_[data.Id].Visible = data.Disp;
						ae_[data.Id].String  = data.Text;
					}
					SortieButtonAct( sortie_ );

					switch( list_type_ ) {
					case ListType.HERO:
						// 並び替え
						ae_[id.DES_TEXT].String = OriginSysText.GetData( "DIALOG_HERO_SORT_TITLE" ).Text;
						break;
					case ListType.WEAPON:
						// 並び替え
						ae_[id.DES_TEXT].String = OriginSysText.GetData( "DIALOG_WEAPON_SORT_TITLE" ).Text;
						// The weapon list has no HP key, so its labels are blanked and the HP
						// button is hidden; MAIN also has no HP branch for this list.
						ae_[id.ANY_TEXT_HP].String    = string.Empty;
						ae_[id.ANY_TEXT_HP_ON].String = string.Empty;
						ae_[id.HP_BTN].Visible        = false;
						break;
					}
					ae_[id.BACK_BTN_TEXT].String = UserText.OK;
					state_ = State.PLAY;
				}
				break;
			case State.PLAY:
				// The opening animation plays once, as in the other dialogs.
				ae_.Loop = false;
				ae_.Play();
				state_ = State.MAIN;
				break;
			case State.MAIN:
				switch( list_type_ ) {
				case ListType.HERO:
					// Each key button stores its index 0 to 3 and refreshes the highlights; the
					// direction and filter buttons flip their value, so an order_ of 1 becomes 0.
					if( ae_[id.LV_BTN].Tap ) {
						type_ = 0;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.RARE_BTN].Tap ) {
						type_ = 1;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.ATK_BTN].Tap ) {
						type_ = 2;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.HP_BTN].Tap ) {
						type_ = 3;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.UP_DOWN_BTN].Tap ) {
						order_ = ( order_ == 0 ) ? 1 : 0;
						HighLowButtonAct( order_ );
					} else
					if( ae_[id.SELL_BTN].Tap ) {
						sortie_ = ( sortie_ == 0 ) ? 1 : 0;
						SortieButtonAct( sortie_ );
					}
					break;
				case ListType.WEAPON:
					if( ae_[id.LV_BTN].Tap ) {
						type_ = 0;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.RARE_BTN].Tap ) {
						type_ = 1;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.ATK_BTN].Tap ) {
						type_ = 2;
						SelectButtonAct( type_ );
					} else
					if( ae_[id.UP_DOWN_BTN].Tap ) {
						order_ = ( order_ == 0 ) ? 1 : 0;
						HighLowButtonAct( order_ );
					} else
					if( ae_[id.SELL_BTN].Tap ) {
						sortie_ = ( sortie_ == 0 ) ? 1 : 0;
						SortieButtonAct( sortie_ );
					}
					break;
				}
				// Checked after the other buttons, so a single frame can both change a setting and
				// close the window.
				if( ae_[id.BACK_BTN].Tap ) {
					state_ = State.END;
				}
				break;
			case State.END:
				switch( list_type_ ) {
				case ListType.HERO:
					// Writes the edited values back under the same label they were read from, then
					// re-sorts that tab.
					SortData.SetValue( SortData.LABEL.BRAVE, SortData.ITEM.TYPE, type_ );
					SortData.SetValue( SortData.LABEL.BRAVE, SortData.ITEM.ORDER, order_ );
					SortData.SetValue( SortData.LABEL.BRAVE, SortData.ITEM.ALL, sortie_ );

					ListTab.Instance_.Sort();
					break;
				case ListType.WEAPON:
					SortData.SetValue( SortData.LABEL.ITEM, SortData.ITEM.TYPE, type_ );
					SortData.SetValue( SortData.LABEL.ITEM, SortData.ITEM.ORDER, order_ );
					SortData.SetValue( SortData.LABEL.ITEM, SortData.ITEM.ALL, sortie_ );
					
					WeaponTab.Instance_.Sort();
					break;
				}
				// ae_ is stopped only if it still exists; Done lets the owner close the window.
				if( ae_ != null ) { ae_.Stop(); }
				Done = true;
				break;
			}
		}

		// レベル順・ランク順・攻撃順・HP順のボタン操作
		private void SelectButtonAct( int type ) 
		{
			// Returns at once if the animation has already been deleted.
			if( ae_ == null ) { return; }
			
			// Resets the first four select_data_ entries and each key button's My(1) number to 0,
			// then marks only the chosen key; the HP pair is left alone for the weapon list.
			ae_[select_data_[0].Id].Visible = false;
			ae_[id.LV_BTN.My( 1 )].Number = 0;
			ae_[select_data_[1].Id].Visible = false;
			ae_[id.RARE_BTN.My( 1 )].Number = 0;
			ae_[select_data_[2].Id].Visible = false;
			ae_[id.ATK_BTN.My( 1 )].Number = 0;
			if( list_type_ != ListType.WEAPON ) {
				ae_[select_data_[3].Id].Visible = false;
				ae_[id.HP_BTN.My( 1 )].Number = 0;
			}
			
			// Example: type 2 shows select_data_[2] and sets ATK_BTN.My(1) to 1; a value outside 0
			// to 3 leaves every key unmarked.
			switch( type ) {
			case 0:		// レベル順
				ae_[select_data_[0].Id].Visible = true;
				ae_[id.LV_BTN.My( 1 )].Number = 1;
				break;
			case 1:		// ランク順
				ae_[select_data_[1].Id].Visible = true;
				ae_[id.RARE_BTN.My( 1 )].Number = 1;
				break;
			case 2:		// 攻撃順
				ae_[select_data_[2].Id].Visible = true;
				ae_[id.ATK_BTN.My( 1 )].Number = 1;
				break;
			case 3:		// HP順
				ae_[select_data_[3].Id].Visible = true;
				ae_[id.HP_BTN.My( 1 )].Number = 1;
				break;
			default:
				break;
			}
		}
		
		// 高い順・低い順のボタン操作
		private void HighLowButtonAct( int type ) 
		{
			if( ae_ == null ) { return; }
			
			ae_[highlow_data_[0].Id].Visible = false;
			ae_[highlow_data_[1].Id].Visible = false;
			
			// 0 shows the first highlow_data_ entry and sets UP_DOWN_BTN.My(1) to 0, and 1 shows
			// the second entry and sets it to 1; any other value hides both and leaves the number
			// unchanged.
			switch( type ) {
			case 0:		// 高い順
				ae_[highlow_data_[0].Id].Visible = true;
				ae_[id.UP_DOWN_BTN.My( 1 )].Number = 0;
				break;
			case 1:		// 低い順
				ae_[highlow_data_[1].Id].Visible = true;
				ae_[id.UP_DOWN_BTN.My( 1 )].Number = 1;
				break;
			default:
				break;
			}
		}
		
		// 出場・全のボタン操作
		private void SortieButtonAct( int type ) 
		{
			if( ae_ == null ) { return; }
			
			ae_[sortie_data_[0].Id].Visible = false;
			ae_[sortie_data_[1].Id].Visible = false;
			
			// The filter follows the same pattern: 0 marks the first sortie_data_ entry with
			// SELL_BTN.My(1) at 0, and 1 marks the second with 1.
			switch( type ) {
			case 0:		// 全
				ae_[sortie_data_[0].Id].Visible = true;
				ae_[id.SELL_BTN.My( 1 )].Number = 0;
				break;
			case 1:		// 出場
				ae_[sortie_data_[1].Id].Visible = true;
				ae_[id.SELL_BTN.My( 1 )].Number = 1;
				break;
			default:
				break;
			}
		}
	}
}
