/*
 * Drives an SE test panel: Next and Prev browse Id.Se values from Begin up to but not including
 * End. Each press of play fires the chosen effect once through SePlayer, and the slider sets the
 * SE volume through SoundSystem. Unlike the BGM panel, it keeps no play or stop state.
 */
using UnityEngine;

namespace SoundDebug {
	public class SeDebug : MonoBehaviour {
	
		#region Object
			[SerializeField]
			private UnityEngine.UI.Text	Title;
			[SerializeField]
			private UnityEngine.UI.Text	PlayButton;
			[SerializeField]
			private UnityEngine.UI.Slider	Volume;
			[SerializeField]
			private UnityEngine.UI.Text	VolumeTitle;
		#endregion
	
		#region parameter
			[SerializeField]
			private Id.Se	No;
			
			private Id.Se	SetNo		= Id.Se.Begin;
	
			#region プロパティ
			/** Titleテキスト取得 */
			private string GetTitle {
				get { return "SE [" + SetNo + "]"; }
			}
			private string GetVolumeTitle {
				get { return "SE  Volume [" + Garrimex.Se.Volume.ToString( "0.00" ) + "]"; }
			}
			#endregion
		#endregion
	
	
		/** 初期化 */
		public void Init() {
			Title.text				= GetTitle;
			PlayButton.text			= "PLAY";
			// Seeds the slider from the current SE volume, so the panel opens showing the real
			// setting.
			Volume.value			= Garrimex.Se.Volume;
			VolumeTitle.text		= GetVolumeTitle;
		}
	
		/** 破棄 */
		public void Destroy() {
		}
	
		/** 更新 */
		private void Update() {
		}
	
		#region イベント
		/** 再生ボタン処理 */
		public void OnClickPlay() {
			// Copies the browsed choice into No only when it differs, and refreshes the title in
			// that case.
			if( No != SetNo ) {
				No = SetNo;
				Title.text = GetTitle;
			}
			SePlayer.Play( No, 1, 1, false );
		}
		public void OnClickNext() {
			if( SetNo + 1 < Id.Se.End ) {
				SetNo++;
				Title.text = GetTitle;
			}
		}
		public void OnClickPrev() {
			if( SetNo > Id.Se.Begin ) {
				SetNo--;
				Title.text = GetTitle;
			}
		}
		public void OnChangeVolume() {
			// The label reads Garrimex.Se.Volume after the change.
			SoundSystem.ChangeSeVolume( Volume.value );
			VolumeTitle.text = GetVolumeTitle;
		}
		#endregion
	
	}

}
