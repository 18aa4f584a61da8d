/*
 * Runs one ad-viewing flow as a static state machine that Update advances once per call. Play or
 * PlayOwl arms it at INIT. INIT pauses the game, mutes the BGM and starts the ad manager, and
 * PLAY_CHECK waits for an ad, then sends the play request. START shows the ad, and the manager's
 * callbacks then move the flow to END_AD_MOVIE, where the end request's result grants rewards.
 * Every path, errors included, finishes in END, which restores sound and pause and sets Finish so
 * callers polling it know the flow is over.
 */
using Popup;
using UnityEngine;

/// <summary>

/// 広告．
/// </summary>

public static class Ads
{
    /// <summary>
    /// 広告を終了しているか．
    /// </summary>
    public static bool Finish;

    /// <summary>
    /// 広告が再生中か．
    /// </summary>
    public static bool Playing;

    /// <summary>
    /// フクロウモードか．
    /// </summary>
    private static bool owl_mode_ = false;

    /// <summary>
    /// アイテム名．
    /// </summary>
    private static string item_;

    /// <summary>
    /// OKウインドウ．
    /// </summary>
    private static OkWindow ok_window_;

    /// <summary>
    /// 広告開始API．
    /// </summary>
    private static Web.ApiPlayAdMovie api_play_ad_movie_;

    /// <summary>
    /// 広告終了API．
    /// </summary>
    private static Web.ApiEndAdMovie api_end_ad_movie_;

    /// <summary>
    /// BGMボリューム．
    /// </summary>
    private static float bgm_volume_;

    /// <summary>
    /// タイムアウト．
    /// </summary>
    private static float time_out_;

    /// <summary>
    /// 広告タイプ．
    /// </summary>
    private static AdsType ads_type_ = AdsType.ADFURIKUN;

    /// <summary>
    /// 広告の状態タイプ.
    /// </summary>
    public enum AdsState
    {
        /// <summary>
        /// Cast to int and sent to the end-ad request, so the order fixes the values: PLAY 0,
        /// COMPLETE 1, SKIP 2, FAILED 3.
        /// </summary>
        PLAY, // 再生
        COMPLETE, // 完了
        SKIP, // 広告を飛ばした場合
        FAILED, // 広告の表示に失敗した場合
    }

    /// <summary>
    /// 広告の再生形態.
    /// </summary>
    public enum AdsType
    {
        /// <summary>
        /// Also sent as an int: UNITY_ADS is 0 and ADFURIKUN is 1.
        /// </summary>
        UNITY_ADS, // Unity Adsで再生
        ADFURIKUN, // あどふり君で再生
    }

    /// <summary>
    /// 内部状態．
    /// </summary>
    private enum State
    {
        /// <summary>
        /// Update has no case for SHOW or NONE: in SHOW it waits for a manager callback, and in
        /// NONE the flow is idle.
        /// </summary>
        INIT, // 初期化
        PLAY_CHECK, // 再生チェック開始
        OK_WINDOW, // OKウインドウ
        TYPE_CHECK, // 再生タイプチェック開始
        START, // 開始
        SHOW, // 表示中
        API_CONNECTION, // APIコネクション中
        END_AD_MOVIE, // 広告終了API通信中
        END, // 終了
        NONE, // 無し
    }

    /// <summary>
    /// 広告状態．
    /// </summary>
    private static State state_ = State.NONE;

    /// <summary>
    /// 広告再生開始．
    /// </summary>
    /// <param name="item">広告ID．</param>
    public static void Play(string item)
    {
        Finish = false;
        Playing = true;

        // Nothing else happens here; the next Update does the INIT work.
        state_ = State.INIT;

        Web.Icon.Active = true;

        owl_mode_ = false;
		// Kept for the play and end requests; the end callbacks clear it once it has been handed
		// to the end request.
		item_ = item;

		FBase.AdTap(item);
    }

    /// <summary>
    /// フクロウ広告再生開始．
    /// </summary>
    public static void PlayOwl()
    {
        Finish = false;
        Playing = true;

        state_ = State.INIT;

        owl_mode_ = true;

        Web.Icon.Active = true;

		FBase.AdTap("フクロウ");
    }

    /// <summary>
    /// 更新．
    /// </summary>
    public static void Update()
    {
        switch (state_) {
            // 初期化．
            case (State.INIT):
                // ポーズにする．
                Main.Pause = true;

                // The volume is saved before muting so that END can restore it.
                bgm_volume_ = Garrimex.Bgm.Volume;
                Garrimex.Bgm.Volume = 0;
                 
                // Callbacks are set only after StartAds succeeds, because the setters ignore
                // values while no manager instance exists. OnClose is routed to OnFinished, so a
                // user closing the ad is reported as COMPLETE.
                if (AdsManager.StartAds()) {
                    AdsManager.OnStart = OnStart;
                    AdsManager.OnFinished = OnFinished;
                    AdsManager.OnFailed = OnFailed;
                    AdsManager.OnClose = OnFinished;
                    // Resets the timer that PLAY_CHECK uses for its wait.
                    time_out_ = 0;

                    state_ = State.PLAY_CHECK;
                } else {
                    // エラー．
                    ok_window_ = new OkWindow(OriginSysText.GetData("ADS_INIT_ERROR").Text);
                    Web.Icon.Active = false;

                    state_ = State.OK_WINDOW;
                }
                break;

            // 広告再生チェック．
            case (State.PLAY_CHECK):
                // The timer grows only while no ad is ready; ten seconds of accumulated waiting,
                // for example about 600 frames at 60 fps, ends in the error window. After a ready
                // check, the first frame creates the play request and later frames wait for it.
                if (AdsManager.IsReady()) {
                    if (api_play_ad_movie_ == null) {
                        api_play_ad_movie_ = new Web.ApiPlayAdMovie(item_, owl_mode_);
                    } else if (api_play_ad_movie_.Done) {
                        api_play_ad_movie_ = null;
                        state_ = State.START;
                    }
                } else {
                    time_out_ += Time.deltaTime;
                    if (time_out_ >= 10.0f) {
                        ok_window_ = new OkWindow(OriginSysText.GetData("ADS_NO_ERROR").Text);
                        Web.Icon.Active = false;
                        state_ = State.OK_WINDOW;
                    }
                }
                break;

            // OKウインドウ．
            case (State.OK_WINDOW):
                // Waits for the player to dismiss the window; END then runs the same cleanup as
                // the success path.
                if (ok_window_.Done) {
                    ok_window_ = null;
                    state_ = State.END;
                }
                break;

            // 開始．
            case (State.START):
                // The manager accepts this only while its ad is in READY.
                if (AdsManager.PlayAds()) {
                    state_ = State.SHOW;
                } else {
                    // エラー．
                    ok_window_ = new OkWindow(OriginSysText.GetData("ADS_INIT_ERROR").Text);
                    Web.Icon.Active = false;

                    state_ = State.OK_WINDOW;
                }
                break;

            // 広告視聴成功時の処理
            case (State.END_AD_MOVIE):
                // A Result.state other than 1 skips all rewards and goes straight to END.
                if (api_end_ad_movie_.Done) {
                    // エラー．
                    if (api_end_ad_movie_.Result.state != 1) {
                        api_end_ad_movie_ = null;
                        state_ = State.END;
                    } else {
                        // フクロウ．
                        if (owl_mode_) {
                            // ジェム獲得．
                            CommonData.UpdateSmileCoin(api_end_ad_movie_.Result.sx_coin);
                        } else {
                            // 報酬取得.
                            foreach (Web.ApiEndAdMovie.ResultAdsItemData data in api_end_ad_movie_.Result.items) {
                                // ヒーロー.
                                if (data.hero != null && data.hero.label != null) {
                                    // An entry adds a hero or weapon only when that part is
                                    // present and carries a label.
                                    HeroData.AddData(data.hero);
                                }
                                // 武器.
                                if (data.weapon != null && data.weapon.label != null) {
                                    WeaponData.AddWeapon(data.weapon);
                                }
                                // 課金コイン.
                                if (data.sx_coin != null && (data.sx_coin.ads != 0 || data.sx_coin.pay != 0 || data.sx_coin.free != 0)) {
                                    CommonData.UpdateSmileCoin(data.sx_coin);
                                }
                                // ぬくもりのかけら.
                                if (data.money != null) {
                                    // The amount arrives as a string and must parse as a long, or
                                    // long.Parse throws.
                                    CommonData.Money += long.Parse(data.money);
                                }
                                // ガチャチケ・ハンマー.
                                if (data.item != null && data.item.mode != 0) {
                                    ShopEffect.System.SetActive(data.item);
                                }
                            }
                        }
                        api_end_ad_movie_ = null;
                        state_ = State.END;
                    }
                }
                break;

            // 終了．
            case (State.END):
                // EndAds returns the manager to SLEEP. Finish and Playing flip only here, after
                // sound and pause are restored.
                AdsManager.EndAds();
                Garrimex.Bgm.Volume = bgm_volume_;

                Main.Pause = false;
                Finish = true;
                Playing = false;

                state_ = State.NONE;
                break;
        }
    }

    /// <summary>
    /// スタート.
    /// </summary>
    private static void OnStart()
    {
        // Hides the web icon once playback has actually begun.
        Web.Icon.Active = false;
    }

    /// <summary>
    /// 再生成功時の処理.
    /// </summary>
    private static void OnFinished()
    {
        // 通信
        api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)Ads.AdsState.COMPLETE, item_, owl_mode_);
        // Runs from the manager's listener and replaces SHOW, so the next Update starts polling
        // the end request.
        state_ = State.END_AD_MOVIE;

        // 変数を初期化
        item_ = null;

    }

    /// <summary>
    /// スキップされたときの処理.
    /// </summary>
    private static void OnSkipped()
    {
        api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)Ads.AdsState.SKIP, item_, owl_mode_);
        state_ = State.END_AD_MOVIE;

        item_ = null;
    }

    /// <summary>
    /// エラーが起きた時の処理.
    /// </summary>
    private static void OnFailed()
    {
        // Follows the same path as a completed view; whether rewards are granted depends only on
        // the end request's result.
        api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)Ads.AdsState.FAILED, item_, owl_mode_);
        state_ = State.END_AD_MOVIE;

        item_ = null;
    }

}
