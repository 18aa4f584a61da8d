/*
 * Lists the heroes returned for the weapon held in BaggagePage.HaveEquipProv and equips that
 * weapon to the hero whose row is tapped. A START pass reads the weapon and its hero list, and
 * FREE polls the five reusable EquipFrames for an equip tap. EQUIP then waits on the web request,
 * applies the result, refreshes the old and new holders' icons and in-game heroes, and returns the
 * baggage page to normal mode. Disp hands heroes to frames by scroll position, so each frame holds
 * whichever hero is visible in its slot.
 */
using UnityEngine;
using System.Collections.Generic;
using OutFrame;

	public class EquipTab : BaseTab
	{
		enum Mode{
			START,
			FREE,
			EQUIP,
		}

		/// <summary>
		/// Only five frames exist; as the list scrolls, Disp reuses them for whichever heroes are
		/// in range.
		/// </summary>
		private const int EQUIP_DISP_COUNT = 5;

//*************************************************
// 初期化
//*************************************************
		public EquipTab( Garrimex.Atlas atlas )
		{
			for( int i = 0; i < EQUIP_DISP_COUNT; ++i )
			{
				// EquipListは5個表示
				frames_[i] = new EquipFrame( atlas );
			}
			
			mode_		= Mode.START;
			fetch_data_	= null;
		}



//*************************************************
// 後始末
//*************************************************
		public override void Destroy()
		{
			foreach( EquipFrame frame in frames_ )
			{
				frame.Destroy();
			}

			base.Destroy();
		}

		public override void Init(Garrimex.AeLayer range_layer)
		{
			SwipeInit( range_layer, 0.25f );
			// The item count stays 0 until START loads the hero list.
			SetItemCount( 0, EQUIP_DISP_COUNT - 1 );

			is_ready_ = true;
		}


//*************************************************
// 開始
//*************************************************
		public override void Start(){
			// Rewinding to START reloads the hero list on the next Update, for whatever weapon
			// HaveEquipProv holds at that time.
			mode_ = Mode.START;
		}


//*************************************************
// 終了
//*************************************************
		public override void End(){
			// Disp turns hero icons visible, so End hides every listed icon before dropping the
			// list.
			IconHidden();
			fetch_data_		= null;
			
			weapon_ = null;
			ref_equip_heros_ = null;
		}


//*************************************************
// 更新
//*************************************************
		public override void Update()
		{
			if( !is_ready_ ){	return;	}

			swipe_.Update();
			
			switch( mode_ ){
				//===================================================
				// 開始
				//===================================================
				case Mode.START:{
					weapon_ = BaggagePage.Instance_.HaveEquipProv;

					ref_equip_heros_ = HeroData.GetEquipList( weapon_ );

					// The list length sets the swipe range, so the scrollable height follows the
					// number of heroes.
					SetItemCount( ref_equip_heros_.Count, EQUIP_DISP_COUNT - 1 );
					mode_ = Mode.FREE;
				}break;
			//===================================================
			// フリーモード
			//===================================================
				case Mode.FREE: {
					for (int i = 0; i < frames_.Length; ++i) {
						// Taps are read only when SwipeAreaTouchCheck passes; otherwise Update
						// returns for this frame. The first frame whose TapEquip is true supplies
						// its hero.
						if (!SwipeAreaTouchCheck())
						{
							return;
						}

						if (frames_[i].TapEquip) {
							fetch_data_ = frames_[i].DispData;
							
							mode_ = Mode.EQUIP;

							api_equip_	= new Web.ApiWeaponEquip( weapon_, fetch_data_ );
							
							// OutGame.Command is set while the request runs and cleared once the
							// result is applied.
							OutGame.Command = true;
							break;
						}
					}
				}
				break;
			//===================================================
			// 装備：通信中
			//===================================================
				case Mode.EQUIP:{
					if( api_equip_.Done )
					{
						// The weapon's current holder is captured before UpdateEquip applies the
						// result, so that hero can still be refreshed afterwards.
						HeroData old_hero = weapon_.Hero;

						EquipData.UpdateEquip( api_equip_.Result );
						
						if (old_hero != null)
						{
							// A PartyIndex of 0 or more indexes InGame.HeroList, and that hero
							// gets ChangeWeapon so the party reflects the swap.
							if (old_hero.PartyIndex >= 0)
							{
								InGame.HeroList[old_hero.PartyIndex].ChangeWeapon();
							}

							old_hero.UpdateIcon(false);
						}
						
						if (fetch_data_.PartyIndex >= 0)
						{
							InGame.HeroList[fetch_data_.PartyIndex].ChangeWeapon();
						}

						fetch_data_.UpdateIcon(false);

						FBase.EquipWeapon( weapon_.Label );
						
						// Clearing the shared weapon and leaving equip mode makes BaggagePage
						// switch back to the weapon tab.
						BaggagePage.Instance_.HaveEquipProv = null;
						
						api_equip_		= null;
						fetch_data_		= null;
						weapon_ = null;

						BaggagePage.Instance_.SetEquipMode( false );
						
						OutGame.Command = false;
					}
				}break;

			}
			
		}


//*************************************************
// 描画
//*************************************************
		public override void Disp()
		{
			if( !is_ready_ ){	return;	}

			int i = 0;
			// y starts at the scroll offset and drops by frame_height_ for each hero. A hero in
			// display range takes the next free frame and shows its icon; any other hero hides its
			// icon and uses no frame. For example, if the first two heroes are scrolled out, frame
			// 0 shows the third hero.
			float y = SwipeY;

			if ( ref_equip_heros_== null )
				return;

			foreach( var hero in ref_equip_heros_ )
			{
				if( i < EQUIP_DISP_COUNT && IsDispRange( y ) ){
					frames_[i].SetData( hero );
					
					hero.IconSpine.Visible = true;
					frames_[i++].Disp( y );
				}else{
					hero.IconSpine.Visible = false;
				}
				
				y -= frame_height_;
			}
			
			// Frames left unfilled in this pass get null, so their Disp draws nothing and TapEquip
			// returns false.
			for( ; i < frames_.Length; ++i ){
				frames_[i].SetData( null );
			}
			
			swipe_.DispScrollBar();
		}
		
		void IconHidden()
		{
			if( ref_equip_heros_ == null ) return;

			foreach( HeroData data in ref_equip_heros_ ){
				data.IconSpine.Visible = false;
			}
		}


		private Mode	mode_;
		private EquipFrame[] frames_	= new EquipFrame[ EQUIP_DISP_COUNT ];
		private HeroData	fetch_data_;
		
		private Web.ApiWeaponEquip api_equip_; 
		
		private WeaponData weapon_;

		protected List<HeroData>    ref_equip_heros_ ;
		
	}
