/*
 * One row of the item list: it shows an item's name, description, count and rank, shows its icon,
 * and reports taps on its sale button. SetData swaps the shown item and starts an asynchronous
 * load of its icon atlas. Disp looks up the item's origin data by label on every draw and applies
 * the icon once the atlas is ready.
 */
using UnityEngine;

namespace OutFrame
{
	public class ItemFrame : BaseFrame
	{
		public ItemFrame( Garrimex.Atlas atlas ) : base( atlas, Id.Ae.ITEM )
		{
			ae_[ 8].String		= OriginSysText.GetData( "OG_COM_SALE" ).Text;

			// is_sale_ starts true here, and each SetData call resets it.
			is_sale_ = true;

			ae_.Play();
			
			data_	= null;
		}
		
		public ItemData DispData { get { return data_; } }


//*************************************************
// 後始末
//*************************************************
		public override void Destroy()
		{
			data_ = null;
			if( icon_atlas_ != null ){ icon_atlas_.Delete();	icon_atlas_ = null; }
			Clear();
		}

	
//*************************************************
// 更新
//*************************************************
		public override void Update()
		{

		}

//**********************************************************
// 表示情報の設定
//**********************************************************
		public void SetData( ItemData data ){
		
			data_				= data;
			is_sale_			= false;
			
			if( data_ != null ){
				
				Id.Atlas id = data.Icon;
				// Each SetData deletes the last icon atlas and starts a new asynchronous load. The
				// icon is applied only once that load reports ready.
				if( icon_atlas_ != null ){ icon_atlas_.Delete(); }
				icon_atlas_ = Loader.Atlas.LoadAsync(id);
				
				// A count above 0 sets is_sale_, which makes Disp hide layers 15 to 17. With a
				// count of 0 those layers are shown.
				if( data.Num > 0 ){
					is_sale_ = true;
				}

			
			}
		}
		
//*************************************************
// 描画
//*************************************************
		public override void Disp(float pos)
		{
			if( ae_ != null && data_ != null )
			{
				ae_.Y = pos;

				// Name, text and rank come from OriginItem by label, and the rank is shown plus
				// one, so rank 0 shows as 1.
				OriginItem item			= OriginItem.GetData( data_.Label );

				ae_[17].Visible = !is_sale_;
				ae_[16].Visible = !is_sale_;
				ae_[15].Visible = !is_sale_;
				ae_[14].String	 = item.Name;
				ae_[13].String	 = item.Text;
				ae_[11].Number		 = data_.Num;
				ae_[9].Number		 = item.Rank + 1;
			
				// Until the new atlas is ready, layer 4 keeps the texture it already had.
				if( icon_atlas_.Ready ){
					ae_[4].Texture		 = icon_atlas_[0];
				}
				
				ae_.Disp();

			}
		}


//*************************************************
// タップされたかを確認する
//*************************************************
		public bool TapSale{ get{
			// Returns true only when the row holds an item and layer 7 was tapped.
			if( ae_ != null && data_ != null ){
				if( ae_[7].Tap ){	return true;	}
				return false;
			}
			return false;
		}}

		private bool TapAllSale{ get{
			if( ae_ != null && data_ != null ){
				if( ae_[7].Tap ){	return true;	}
				return false;
			}
			return false;
		}}


//*************************************************
// メンバ変数
//*************************************************
		private Garrimex.Atlas	icon_atlas_;
		private ItemData	data_;
		private bool		is_sale_;
	}


}
