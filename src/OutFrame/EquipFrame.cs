/*
 * One row of the equip list: it shows a hero's name, stats, current weapon, ranks and icon, and
 * reports taps on its equip button. EquipTab calls SetData with a hero on each draw pass and then
 * Disp with the row's y. A null hero makes Disp draw nothing and TapEquip return false. The frame
 * loads and deletes its own unit-icon atlas and icon animation, while the spine icon it positions
 * belongs to the hero data.
 */
using UnityEngine;

namespace OutFrame
{
	public class EquipFrame : BaseFrame
	{
		public EquipFrame( Garrimex.Atlas atlas ) : base( atlas, Id.Ae.EQUIP_LIST )
		{
			icon_atlas_	= Loader.Atlas.Load( Id.Atlas.UNIT );
			icon_ae_		= Loader.AePlayer.Load( Id.Ae.UNIT_LIST_ICON, icon_atlas_, false );
			
			ae_.Play();
			
			data_	= null;
			
			// These layers are hidden once here, and Disp never shows them.
			ae_[16].Visible = false;
			ae_[15].Visible = false;
			ae_[17].Visible = false;
			
			icon_ae_[2].Visible = false;
			icon_ae_[1].Visible = false;
			icon_ae_[3].Visible = false;
			
			icon_ae_.Play();
		}
		
		public HeroData DispData { get { return data_; } }


//*************************************************
// 後始末
//*************************************************
		public override void Destroy()
		{
			data_ = null;

			if( icon_ae_ != null )		{ icon_ae_.Delete();		icon_ae_ = null; }
			if( icon_atlas_ != null )	{ icon_atlas_.Delete();		icon_atlas_ = null; }

			Clear();
		}

	
//*************************************************
// 更新
//*************************************************
		public override void Update()
		{

		}


//*************************************************
// 描画
//*************************************************
		public override void Disp( float pos ){
			if( ae_ != null && data_ != null ){
				ae_.Y		= pos;
				// The icon animation follows the row's y, and SetData copies its x from ae_.
				icon_ae_.Y 	= pos;
				
				ae_[33].String = OriginSysText.GetData( "OG_HERO_EQUIP" ).Text;
				
				// Disp hides layers 34 to 36 again on every draw.
				ae_[36].Visible = false;
				ae_[35].Visible = false;
				ae_[34].Visible = false;
				
				// With no weapon, the name is blanked and the type hidden, and layer 24 gets an
				// empty string instead of a rarity number.
				if( data_.Weapon != null ){
					ae_[22].String		= data_.Weapon.Name;
					ae_[23].Visible	= true;
					ae_[23].Number		= (int)data_.Weapon.Origin.Type;
					ae_[24].Number		= data_.Weapon.Origin.Rare;
				}else{
					ae_[22].String		= string.Empty;
					ae_[23].Visible	= false;
					ae_[24].String		= string.Empty;
				}
				
				ae_[30].String = data_.Name;
				
				ae_[29].Number = data_.Hp;
				
				icon_ae_[10].Number = data_.Rare;
				icon_ae_[ 9].Number = data_.Lv;
				
				ae_[25].String = OriginSysText.GetData( "OG_HERO_JOB" ).Text;
				ae_[26].String = data_.JobStr;
				ae_[31].Number = data_.Origin.Element;
				
				// GameCalc turns the hero's raw power and find values into the rank numbers shown
				// here.
				int power	= GameCalc.PowerRank( data_.Power );
				int find	= GameCalc.FindRank( data_.Find );
				
				ae_[12].String = OriginSysText.GetData( "OG_COM_ATK_POWER" ).Text;
				ae_[11].Number = power;
				ae_[10].String = OriginSysText.GetData( "OG_COM_FIND_POWER" ).Text;
				ae_[ 9].Number = find;
				
				ae_.Disp();

				// The spine icon is placed at an offset of 70 and 20 from layer 13. It is set up
				// and refreshed only once it reports Ready.
				Vector3 icon_pos = new Vector3( ae_[13].X + 70.0f, ae_[13].Y + 20.0f );

				if( data_.IconSpine.Ready ){
					data_.IconSpine.SetInit( icon_pos, SPINE_ICON_SIZE );
					data_.UpdateIcon( false );
				}

				// The icon animation and the HP gauge are drawn on the MAIN layer, and BACK is
				// restored afterwards.
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
				icon_ae_.Disp();

				float hp_x = ae_[13].X + 100.0f;
				float hp_y = ae_[13].Y + 5.0f;
				HpGauge.Disp( hp_x, hp_y, data_.Hp, data_.HpMax );
				
				Garrimex.Graphic.SetLayer( Garrimex.Layer.BACK );
			}
		}


//**********************************************************
// 表示情報の設定
//**********************************************************
		public void SetData( HeroData data ){
			data_	= data;
			// Keeps the icon animation's x aligned with the row, because Disp sets only y.
			icon_ae_.X = ae_.X;
		}


//*************************************************
// タップされたかを確認する
//*************************************************
		public bool TapEquip{ get{
			// Returns true only when the row holds a hero and layer 32 was tapped.
			if( ae_ != null && data_ != null ){
				if( ae_[32].Tap ){	return true;	}
				return false;
			}
			return false;
		}}


//*************************************************
// メンバ変数
//*************************************************
		private HeroData		data_;
		private Garrimex.AePlayer		icon_ae_;
		private Garrimex.Atlas		icon_atlas_;
	}


}
