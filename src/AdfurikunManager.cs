/*
 * Drives one rewarded movie ad through a state machine held in PlayState. Awake builds a child
 * object with the reward utility, gives it the app IDs and hooks its listeners. Update then moves
 * INIT to SLEEP, startAds wakes SLEEP into IDOL, and Update promotes IDOL to READY once a movie is
 * prepared. playAds marks START, and the next Update plays the movie and enters PLAY. The finish,
 * fail and close listeners return PLAY to SLEEP and pass the event on through the base-class
 * callbacks.
 */
using UnityEngine;
using System;

public class AdfurikunManager : AdsManager
{
	/// <summary>
	/// 再生内部状態．
	/// </summary>
	public enum PLAY_STATE
	{
		/// <summary>
		/// Declaration order matters: onPrepareSuccess compares with less-than, so NONE, INIT and
		/// SLEEP are pulled to SLEEP there while IDOL and later keep their state.
		/// </summary>
		NONE,
		INIT,
		SLEEP,
		IDOL,
		READY,
		START,
		PLAY,
	}

	/// <summary>
	/// 再生内部状態．
	/// </summary>
	public PLAY_STATE PlayState { get; private set; }

	// App ID
	private const string IPHONE_APP_ID = "YOUR_IPHONE_APP_ID";
	private const string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";

	// Instance
	private static AdfurikunManager instance_ = null;

	// 動画リワード
	private AdfurikunMovieRewardUtility rewardUtility;


	/*! @brief Constructor */
	public AdfurikunManager()
	{
	}

	/*! @brief Start a ads. */
	protected override bool startAds()
	{
		if (PlayState == PLAY_STATE.SLEEP) {
			gameObject.SetActive(true);
			PlayState = PLAY_STATE.IDOL;
		}
		// Reports success whenever the utility exists, even while still in INIT; a manager whose
		// Awake skipped setup has none and returns false.
		return rewardUtility != null;
	}

	/*! @brief Determine if ads are available. */
	protected override bool isReady()
	{
		return PlayState == PLAY_STATE.READY;
	}

	/*! @brief Start ads playback. */
	protected override bool playAds()
	{
		if (PlayState == PLAY_STATE.READY) {
			// The movie itself starts in the next Update, so the play call always runs from
			// Unity's update loop.
			PlayState = PLAY_STATE.START;
			return true;
		} else {
			return false;
		}
	}

	/*! @brief End ads. */
	protected override void endAds()
	{
		// If the object is still active, the next Update deactivates it.
		PlayState = PLAY_STATE.SLEEP;
	}



	// 1度のみ呼ばれます.
	private void Awake()
	{
		// 初期化.
		PlayState = PLAY_STATE.NONE;

		// Only the first manager sets itself up; any later one stays in NONE with no utility and
		// never advances.
		if (instance_ == null)
		{
			// Instance
			instance_ = this;

            // AdfurikunMovieRewardUtilityをゲームオブジェクトに設定
            var rewardObj = new GameObject ("AdfurikunMovieRewardUtility");
			Garrimex.UnityEx.SetParent(rewardObj, gameObject);

            // つけた名前のオブジェクトに、AdfurikunMovieRewardUtilityをつける
            rewardUtility = rewardObj.AddComponent<AdfurikunMovieRewardUtility>();

            // 設定情報
            var setting = new AdfurikunMovieRewardAdConfig();
			setting.iPhoneAppID = IPHONE_APP_ID;
			setting.androidAppID = ANDROID_APP_ID;

            rewardUtility.config = setting;
            // 初期化する
            rewardUtility.initializeMovieReward();
            // リスナー
            rewardUtility.onPrepareSuccess = new Action<string> (onPrepareSuccess);
			rewardUtility.onStartPlaying = new Action<string, string> (onStartPlaying);
			rewardUtility.onFinishPlaying = new Action<string, string> (onFinishedPlaying);
			rewardUtility.onFailedPlaying = new Action<string, string> (onFailedPlaying);
			rewardUtility.onCloseAd = new Action<string, string> (onAdClose);

            PlayState = PLAY_STATE.INIT;
        }
	}

	// Use this for initialization
	private void Start()
	{
	
	}
	
	// Update
	private void Update()
	{
		switch (PlayState)
		{
			case PLAY_STATE.INIT:
				if (rewardUtility != null && rewardUtility.isActiveAndEnabled) {
					PlayState = PLAY_STATE.SLEEP;
				}
				break;

			case PLAY_STATE.SLEEP:
				// Once the object is inactive, Unity stops calling Update, so the manager idles in
				// SLEEP until startAds reactivates it.
				if (gameObject.activeSelf) {
					gameObject.SetActive(false);
				}
				break;

			case PLAY_STATE.IDOL:
				// アクティブにし状況確認.
				if(rewardUtility.isPreparedMovieReward()) {
					PlayState = PLAY_STATE.READY;
				}
				break;

			case PLAY_STATE.START:
	            // 動画を再生します
	            rewardUtility.playMovieReward();
				PlayState = PLAY_STATE.PLAY;
				break;

			case PLAY_STATE.PLAY:
				break;
		}
	}

    /*! @brief prepared listener */
    private void  onPrepareSuccess(string appId)
	{
		// A manager waiting (IDOL), ready or playing keeps its state.
		if (PlayState < PLAY_STATE.IDOL) {
			PlayState = PLAY_STATE.SLEEP;
		}
		if (onPrepared != null) {
			onPrepared();
		}
	}

    /*! @brief play start listener */
    private void onStartPlaying(string appId, string adnetworkKey)
	{
		if (onStart != null) {
			onStart();
		}
	}

	/*! @brief play finished listener */
	private void onFinishedPlaying(string appId, string adnetworkKey)
	{
		// Events count only in PLAY. If finish and close both arrive for one movie, the first
		// returns to SLEEP and forwards its callback, and the second is ignored.
		if (PlayState == PLAY_STATE.PLAY) {
			PlayState = PLAY_STATE.SLEEP;
			if (onFinished != null) {
				onFinished();
			}
		}
	}

	/*! @brief play failed listener */
	private void onFailedPlaying(string appId, string adnetworkKey)
	{
		if (PlayState == PLAY_STATE.PLAY) {
			PlayState = PLAY_STATE.SLEEP;
			if (onFailed != null) {
				onFailed();
			}
		}
	}

	/// @brief ad close (user action) listener
	private void onAdClose(string appId, string adnetworkKey)
	{
		if (PlayState == PLAY_STATE.PLAY) {
			PlayState = PLAY_STATE.SLEEP;
			if (onClose != null) {
				onClose();
			}
		}
	}
}
