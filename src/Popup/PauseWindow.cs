/*
 * Keeps Main.Pause set while the window exists, turning it on in the constructor and off in Delete
 * after the base cleanup.
 */
using UnityEngine;

namespace Popup
{
	///////////////////////////////////////////////////
	// ポーズウィンドウ
	///////////////////////////////////////////////////
	public class PauseWindow : OutGameWindow {
		// コンストラクタ
		public PauseWindow( Id.Atlas id_atlas, Id.Ae id_ae ) : base( id_atlas, id_ae ) {
			Main.Pause = true;
		}

		// 削除
		override public void Delete() {
			base.Delete();
			Main.Pause = false;
		}
	}
}
