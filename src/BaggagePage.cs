/*
 * Drives the baggage screen, where a background animation, a tab menu animation and three list
 * tabs (weapon, item, equip) share one atlas and one swipe layer. The constructor loads the assets
 * and stores the page in the static Instance_. Init labels the menu and sets step_ to TAB_INIT, so
 * the next Update initialises all three tabs on the swipe layer before any menu input is read.
 * Update is a small state machine: NORMAL forwards to the active tab and reads menu taps, while
 * SORT and AUTO_SELL wait for their popup window to report Done. Equip mode switches to the equip
 * tab, blanks the tab labels and shows a single return button. The count display is refreshed
 * every frame from the weapon or item totals.
 */
using UnityEngine;
using OutFrame;
using Popup;


public class BaggagePage : BasePage
{
//*************************************************
// 初期化
//*************************************************
	public BaggagePage()
	{
		// The three tabs and both animations are all built from this one atlas.
		atlas_		= Loader.Atlas.Load( Id.Atlas.ITEM_LIST );
		
		ae_bg_		= Loader.AePlayer.Load( Id.Ae.BG, atlas_, false );
		tab_menu_ae_		= Loader.AePlayer.Load( Id.Ae.LIST, atlas_, false );

		tab_weapon_	= new WeaponTab( atlas_ );
		tab_item_	= new ItemTab( atlas_ );
		tab_equip_ = new EquipTab( atlas_ );
		
		// EquipTab reads this in its START mode as the weapon to offer, so it starts out empty.
		HaveEquipProv = null;
		
		// EquipTab reaches this page through Instance_ to read HaveEquipProv and to call
		// SetEquipMode(false) once an equip succeeds.
		Instance_ = this;

		ae_bg_.Loop  = false;
		ae_bg_.Play();
	}

	/// <summary>
	/// Holds the weapon that the equip tab offers to heroes. EquipTab reads it when it starts and
	/// sets it back to null after a successful equip.
	/// </summary>
	public WeaponData HaveEquipProv { get; set; }


//*************************************************
// 後始末
//*************************************************
	public override void Destroy()
	{
		tab_equip_.Destroy();	tab_equip_		= null;
		tab_item_.Destroy();	tab_item_		= null;
		tab_weapon_.Destroy();	tab_weapon_		= null;

		// The menu animation is deleted here. ae_bg_ is not deleted here; it is left to
		// base.Destroy.
		if( tab_menu_ae_ != null ){ tab_menu_ae_.Delete();	tab_menu_ae_ = null; }

		base.Destroy();

		Instance_ = null;
	}
	
	public override void Init()
	{
		// SetEquipMode(false) and ChangeLanguage write these same labels again. Layer 10, the
		// equip-mode return button, starts hidden.
		tab_menu_ae_[3].String = OriginSysText.GetData( "OG_HERO_WEAPON" ).Text;
		tab_menu_ae_[6].String = OriginSysText.GetData( "OG_HERO_ITEM" ).Text;
		tab_menu_ae_[10].Visible	= false;

		tab_menu_ae_.Loop = false;
		tab_menu_ae_.Play();

		// SetEquipMode(false) selects the weapon tab through ChangeTab. ChangeTabCursor then shows
		// the sort and auto-sell buttons that only the weapon tab uses.
		SetEquipMode( false );
		ChangeTabCursor( BaggagePage.Type.WEAPON );
		
		// The tabs are initialised on the next Update rather than here, and TAB_INIT passes them
		// range_layer_, which SetSwipeRect assigns.
		step_ = Step.TAB_INIT;
	}

	protected override void SetSwipeRect()	{
		// Layer 3 of the background animation bounds the swipe area, and TAB_INIT hands this same
		// layer to every tab.
		range_layer_ = ae_bg_[3];
		SetSwipeLayer( range_layer_ );
	}

//*************************************************
// 更新
//*************************************************
	protected override void Update()
	{
		switch( step_ )
		{
			case Step.TAB_INIT:
			{
				tab_weapon_.Init( range_layer_ );
				tab_item_.Init( range_layer_ );
				tab_equip_.Init( range_layer_ );
			
				// After initialisation the weapon tab is active, which matches the cursor that
				// Init set.
				tab_ = tab_weapon_;
					
				step_ = Step.NORMAL;
				
				// The item tutorial opens only while the saved flag reads 0. Its key is
				// SaveData.TUTORIAL followed by the enum name of TutorialWindow.Type.ITEM.
				if( PlayerPrefs.GetInt( SaveData.TUTORIAL + TutorialWindow.Type.ITEM.ToString() ) == 0 )
				{
					tutorial_	= new TutorialWindow( TutorialWindow.Type.ITEM );
				}
			}
			break;

			case Step.NORMAL:
			{
				// The active tab updates on every NORMAL frame, even while OutGame.PauseTab blocks
				// the menu taps below.
				tab_.Update();
				
				if( !OutGame.PauseTab )
				{
					// Outside equip mode, layers 1 and 4 switch between the weapon and item tabs,
					// 14 opens the sort window and 12 opens auto-sell. Only the first tapped
					// layer, in that order, is acted on.
					if( !is_equip_mode_ )
					{
						if( tab_menu_ae_[1].Tap )
						{
							ChangeTab( tab_weapon_ );
							SetEquipMode( false );
							ChangeTabCursor( BaggagePage.Type.WEAPON );
						}
						else if( tab_menu_ae_[4].Tap )
						{
							ChangeTab( tab_item_ );
							ChangeTabCursor( BaggagePage.Type.ITEM );
						}
						else if( tab_menu_ae_[14].Tap )
						{
							// A tap on a hidden button is ignored. The break leaves the step
							// switch, so the count display below still updates this frame.
							if( !tab_menu_ae_[14].Visible )	{ break; }
							
							tab_sort_ = new ListSortWindow( ListSortWindow.ListType.WEAPON );
							// While in SORT the active tab stops updating until the window reports
							// Done.
							step_ = Step.SORT;
						}
						else if( tab_menu_ae_[12].Tap )
						{
							if( !tab_menu_ae_[12].Visible )	{ break; }
							
							tab_auto_sell_ = new AutoSellWindow();
							step_ = Step.AUTO_SELL;
						}
					}
					else
					{
						// In equip mode only layer 10, the return button, is read. It leaves equip
						// mode and goes back to the weapon tab.
						if( tab_menu_ae_[10].Tap )
						{
							ChangeTab( tab_weapon_ );
							SetEquipMode( false );
							ChangeTabCursor( BaggagePage.Type.WEAPON );
						}
					}
				}
			}
			break;
			
			case Step.SORT:
			{
				// A finished window is deleted and released before normal input resumes on the
				// next frame.
				if( tab_sort_.Done )
				{
					step_ = Step.NORMAL;
					tab_sort_.Delete();	tab_sort_  = null;
				}
			}
			break;
			
			case Step.AUTO_SELL:
			{
				if( tab_auto_sell_.Done )
				{
					step_ = Step.NORMAL;
					tab_auto_sell_.Delete();	tab_auto_sell_  = null;
				}
			}
			break;
		}

		// This runs after the step switch on every frame, whatever the step. Layer 9 gets the
		// current count and layer 7 the maximum; for example, 12 weapons with WeaponMax 100 writes
		// "12" and "100". In equip mode both are blanked and layer 8 is hidden.
		if( tab_menu_ae_ != null )
		{
			if( !is_equip_mode_ )
			{
				switch( type_ )
				{
					case Type.WEAPON:
					{
						// The weapon count is read through WeaponTab's static Instance_ rather
						// than tab_weapon_.
						tab_menu_ae_[9].String = WeaponTab.Instance_.Count.ToString();
						tab_menu_ae_[7].String = CommonData.WeaponMax.ToString();
						tab_menu_ae_[8].Visible = true;
					}
					break;
					
					case Type.ITEM:
					{
						tab_menu_ae_[9].String = ItemData.GetList().Count.ToString();
						tab_menu_ae_[7].String = CommonData.ItemMax.ToString();
						tab_menu_ae_[8].Visible = true;
					}
					break;
				}
			}
			else
			{
				tab_menu_ae_[9].String = string.Empty;
				tab_menu_ae_[7].String = string.Empty;
				tab_menu_ae_[8].Visible = false;
			}
		}
	}


//*************************************************
// 描画
//*************************************************
	protected override void Disp()
	{
		if( tab_ != null ){ tab_.Disp(); }

		// The menu is drawn on the MAIN layer, and the layer is then set back to BACK for later
		// drawing.
		if( tab_menu_ae_ != null ){ Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );	tab_menu_ae_.Disp();	Garrimex.Graphic.SetLayer( Garrimex.Layer.BACK ); }
	}


//*************************************************
// 開始
//*************************************************
	public override void Start()
	{
		// Start replays the background and restarts the current tab. It also leaves equip mode, so
		// reopening the page shows the weapon list.
		ae_bg_.Play();
		tab_.Start();
		
		SetEquipMode( false );
	}


//*************************************************
// 終了
//*************************************************
	public override void End()
	{
		ae_bg_.Stop();
		tab_.End();
	}
	
	public void WeaponSort()
	{
		tab_weapon_.Sort();
	}
	
	public void ListAdd( ID.ARM_TYPE type = ID.ARM_TYPE.NONE )
	{
		tab_weapon_.ListAdd( type );
	}

	public void ListClear()
	{
		ChangeTabCursor( Type.WEAPON );
		tab_weapon_.ListClear();
	}

	/// <summary>
	/// true switches to the equip tab, shows the return button and its label, and hides the weapon
	/// and item tab buttons and labels. false restores them, with the label text taken from
	/// OriginSysText.
	/// </summary>
	public void SetEquipMode( bool equip )
	{
		is_equip_mode_	= equip;
		
		if( !equip )
		{
			ChangeTab( tab_weapon_ );
			tab_menu_ae_[ 10].Visible = false;
			tab_menu_ae_[ 11].String = string.Empty;
			tab_menu_ae_[  4].Visible = true;
			tab_menu_ae_[  6].String = OriginSysText.GetData( "OG_HERO_ITEM" ).Text;
			tab_menu_ae_[  1].Visible = true;
			tab_menu_ae_[  2].Visible = true;
			tab_menu_ae_[  3].String = OriginSysText.GetData( "OG_HERO_WEAPON" ).Text;
		}
		else
		{
			ChangeTab( tab_equip_ );
			tab_menu_ae_[ 10].Visible = true;
			tab_menu_ae_[ 11].String = OriginSysText.GetData( "DIALOG_QUEST_CHECK" ).Text;
			tab_menu_ae_[  4].Visible = false;
			tab_menu_ae_[  6].String = string.Empty;
			tab_menu_ae_[  1].Visible = false;
			tab_menu_ae_[  2].Visible = false;
			tab_menu_ae_[  3].String = string.Empty;
		}
	}

	public override void ChangeLanguage()
	{
		// In equip mode the tab labels stay blank.
		if( is_equip_mode_ ){ return; }
		tab_menu_ae_[3].String = OriginSysText.GetData( "OG_HERO_WEAPON" ).Text;
		tab_menu_ae_[6].String = OriginSysText.GetData( "OG_HERO_ITEM" ).Text;
	}

	/// <summary>
	/// Records type_, which the count display in Update reads, and shows the cursor on layer 2 for
	/// weapons or layer 5 for items. The sort and auto-sell buttons and labels appear only for the
	/// weapon tab.
	/// </summary>
	void ChangeTabCursor( Type type )
	{
		type_ = type;
		
		switch( type )
		{
			case Type.WEAPON:
			{
				tab_menu_ae_[ 2].Visible = true;
				tab_menu_ae_[ 5].Visible = false;
				
				tab_menu_ae_[14].Visible = true;
				tab_menu_ae_[15].String = OriginSysText.GetData( "INGAME_SORT" ).Text;
				
				tab_menu_ae_[12].Visible = true;
				tab_menu_ae_[13].String = OriginSysText.GetData( "INGAME_AUTOSALE_WEAPON" ).Text;
			}
			break;
			
			case Type.ITEM:
			{
				tab_menu_ae_[ 2].Visible = false;
				tab_menu_ae_[ 5].Visible = true;

				tab_menu_ae_[14].Visible = false;
				tab_menu_ae_[15].String = string.Empty;
				
				tab_menu_ae_[12].Visible = false;
				tab_menu_ae_[13].String = string.Empty;
			}
			break;
		}
	}

//*************************************************
// メンバ変数
//*************************************************
	enum Step
	{
		/// <summary>
		/// The step switch in Update has no case for NONE, so before Init sets TAB_INIT, Update
		/// only refreshes the count display.
		/// </summary>
		NONE = -1,
		
		TAB_INIT = 0,
		NORMAL,
		SORT,
		AUTO_SELL,
	}
	
	Step step_ = Step.NONE;

	enum Type
	{
		WEAPON = 0,
		ITEM,
	}

	Type	type_;

	bool				is_equip_mode_;
	Garrimex.AePlayer		tab_menu_ae_;
	
	WeaponTab			tab_weapon_;
	ItemTab				tab_item_;
	EquipTab			tab_equip_;
	
	Garrimex.AeLayer		range_layer_;
	
	ListSortWindow		tab_sort_;
	AutoSellWindow		tab_auto_sell_;
	
	/// <summary>
	/// Set by the constructor and cleared at the end of Destroy.
	/// </summary>
	public static BaggagePage Instance_ = null;
}
