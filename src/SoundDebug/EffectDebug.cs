/*
 * Browses skill effects by index from 0 to OriginSkillEffect.Count - 1 and titles each with its
 * name and its sound. On play it hands the chosen effect to the HeroDebug that the button passes
 * in. No records the effect last played, and PlaySkill ignores the request while the hero is still
 * loading.
 */
using UnityEngine;

namespace SoundDebug {
	public class EffectDebug : MonoBehaviour {
	
		#region Object
			[SerializeField]
			private UnityEngine.UI.Text	Title;
			[SerializeField]
			private UnityEngine.UI.Text	PlayButton;
		#endregion
	
		#region parameter
			[SerializeField]
			private int		No;
			
			private int		SetNo		= 0;
	
			#region プロパティ
			/** Titleテキスト取得 */
			private string GetTitle {
				get { return "EFFECT [" + OriginSkillEffect.GetData(SetNo).Name + "] + SE [" + OriginSkillEffect.GetData(SetNo).Se + "]"; }
			}
			#endregion
		#endregion
	
	
		/** 初期化 */
		public void Init() {
			Title.text				= GetTitle;
			PlayButton.text			= "PLAY";
		}
	
		/** 破棄 */
		public void Destroy() {
		}
	
		/** 更新 */
		private void Update() {
		}
	
		#region イベント
		/** 再生ボタン処理 */
		public void OnClickPlay( HeroDebug hero_debug ) {
			if( No != SetNo ) {
				No = SetNo;
				Title.text = GetTitle;
			}
			hero_debug.PlaySkill( OriginSkillEffect.GetData(No) );
		}
		public void OnClickNext() {
			if( SetNo < OriginSkillEffect.Count - 1 ) {
				SetNo++;
				Title.text = GetTitle;
			}
		}
		public void OnClickPrev() {
			if( SetNo > 0 ) {
				SetNo--;
				Title.text = GetTitle;
			}
		}
		#endregion
	
	}

}
