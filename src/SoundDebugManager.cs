/*
 * Scene controller for the sound debug screen. Start initializes the four panels and fades in,
 * UpdateMain steps a small state machine, and OnDestroy tears the panels down in the reverse of
 * their Init order. INIT waits for the fade-in to finish before entering MAIN, where OnClickBack
 * is the only way onward. BACK starts a fade-out, and END loads the _Start_ scene once that fade
 * is over.
 */
using UnityEngine;
using Garrimex;

public class SoundDebugManager : Garrimex.BaseScene {
	#region enum
		enum STATE {
		    NONE,
		    INIT,
		    MAIN,
		    BACK,
			END
		}
	#endregion

	#region Object
		[SerializeField]
		private SoundDebug.BgmDebug		BgmPlayer;
		[SerializeField]
		private SoundDebug.SeDebug		SePlayer;
		[SerializeField]
		private SoundDebug.HeroDebug	HeroPlayer;
		[SerializeField]
		private SoundDebug.EffectDebug	EffectPlayer;
	#endregion

	#region parameter
		private STATE	state_;
	#endregion

	#region プロパティ
	#endregion

	//******************************************************
	/** フレーム開始 */
	//******************************************************
	private void Start() {
		//初期化
		BgmPlayer.Init();
		SePlayer.Init();
		HeroPlayer.Init();
		EffectPlayer.Init();

		state_ = STATE.INIT;
		Fade.In(Config.FADE_SPEED);
	}

	//******************************************************
	/** フレーム終了 */
	//******************************************************
	private void OnDestroy() {
		EffectPlayer.Destroy();
		HeroPlayer.Destroy();
		SePlayer.Destroy();
		BgmPlayer.Destroy();
	}

	//******************************************************
	/** 更新 */
	//******************************************************
	public override void UpdateMain() {
		switch( state_ ) {
			case STATE.INIT:
				// フェードイン待ち
				if( !Fade.Check() ) {
					state_ = STATE.MAIN;
				}
				break;
			case STATE.BACK:
				Fade.Out(Config.FADE_SPEED);
				state_ = STATE.END;
				break;
			case STATE.END:
				if( !Fade.Check() ) {
					GameManager.LoadScene( "_Start_" );
					// Moving to NONE, which no case handles, stops the scene load from being
					// requested again on later updates.
					state_ = STATE.NONE;
				}
				break;
		}
	}

	#region イベント
	//******************************************************
	/** 戻るボタン処理 */
	//******************************************************
	public void OnClickBack() {
		// 選択時のみ戻る
		if( state_ == STATE.MAIN ) {
			state_ = STATE.BACK;
		}
	}
	#endregion

}
