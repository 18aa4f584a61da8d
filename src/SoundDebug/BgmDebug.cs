/*
 * Drives a BGM test panel: Next and Prev browse Id.Bgm values, the play button toggles playback of
 * the chosen track, and the slider sets the BGM volume. SetNo is the browsed choice and No is the
 * track last started; No is copied from SetNo only on play. While music plays, browsing changes
 * the title but not the playing track.
 */
using UnityEngine;

namespace SoundDebug {
	public class BgmDebug : MonoBehaviour {
	
		#region enum
			enum STATE {
				STOP,
				PLAY
			}
		#endregion
	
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
			private Id.Bgm	No;
			[SerializeField]
			private STATE	State;
			
			private Id.Bgm	SetNo		= Id.Bgm.Begin;
	
			#region プロパティ
			/** Titleテキスト取得 */
			private string GetTitle {
				get { return "BGM [" + SetNo + "]"; }
			}
			private string GetPlayTitle {
				// Shows the action the button will perform, so it reads PLAY while stopped.
				get { return State == STATE.STOP ? "PLAY":"STOP"; }
			}
			private string GetVolumeTitle {
				get { return "BGM Volume [" + Garrimex.Bgm.Volume.ToString( "0.00" ) + "]"; }
			}
			#endregion
		#endregion
	
	
		/** 初期化 */
		public void Init() {
			Title.text				= GetTitle;
			PlayButton.text			= GetPlayTitle;
			Volume.value			= Garrimex.Bgm.Volume;
			VolumeTitle.text		= GetVolumeTitle;
		}
	
		/** 破棄 */
		public void Destroy() {
			// BGM停止
			BgmPlayer.Stop();
		}
	
		/** 更新 */
		private void Update() {
			
		}
	
		#region イベント
		/** 再生ボタン処理 */
		public void OnClickPlay() {
			// Stopping leaves the title alone; starting copies the browsed choice into No before
			// playing it.
			if( State == STATE.PLAY ) {
				State = STATE.STOP;
				BgmPlayer.Stop();
				PlayButton.text = GetPlayTitle;
			} else {
				No = SetNo;
				State = STATE.PLAY;
				BgmPlayer.Play( No, 0.5f, true );
				Title.text = GetTitle;
				PlayButton.text = GetPlayTitle;
			}
		}
		public void OnClickNext() {
			// Keeps SetNo strictly below Id.Bgm.End so End itself is never selected; Prev stops at
			// Begin.
			if( SetNo + 1 < Id.Bgm.End ) {
				SetNo++;
				Title.text = GetTitle;
			}
		}
		public void OnClickPrev() {
			if( SetNo > Id.Bgm.Begin ) {
				SetNo--;
				Title.text = GetTitle;
			}
		}
		public void OnChangeVolume() {
			// The volume label reads back Garrimex.Bgm.Volume after the change rather than the
			// slider value.
			SoundSystem.ChangeBgmVolume( Volume.value );
			VolumeTitle.text = GetVolumeTitle;
		}
		#endregion
	
	}

}
