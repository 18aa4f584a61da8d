/*
 * Base class for these dialogs: the constructor loads the atlas and the animation player
 * synchronously, and Delete releases the player and nulls it so later null checks skip it.
 */
using UnityEngine;

namespace Popup
{
	/////////////////////////////////////////////////
	// アウトゲームウィンドウ
	/////////////////////////////////////////////////
	public class OutGameWindow : BaseWindow {
		// コンストラクタ
		public OutGameWindow( Id.Atlas id_atlas, Id.Ae id_ae ) {
			atlas_ = Loader.Atlas.Load( id_atlas );
			ae_	   = Loader.AePlayer.Load( id_ae, atlas_, false );
		}

		// 削除
		override public void Delete() {
			if( ae_ != null ) { ae_.Delete(); ae_  = null; }
		}

		// 画像・アニメーション
		protected Garrimex.Atlas	atlas_ = null;
		protected Garrimex.AePlayer ae_  = null;
	}
}
