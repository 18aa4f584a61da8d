// Stand-in for the video-reward ad SDK: it prepares an ad on the frame after initialising, and a
// played ad reports start, then finish and close on later frames, and the next ad is prepared at
// once. No ad is shown.
using System;
using UnityEngine;

public class AdfurikunMovieRewardAdConfig
{
    public string iPhoneAppID;
    public string androidAppID;
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public AdfurikunMovieRewardAdConfig config;
    public Action<string> onPrepareSuccess;
    public Action<string, string> onStartPlaying;
    public Action<string, string> onFinishPlaying;
    public Action<string, string> onFailedPlaying;
    public Action<string, string> onCloseAd;

    private enum Step { NONE, PREPARING, READY, STARTING, PLAYING, CLOSING }
    private Step step_ = Step.NONE;

    private string AppId { get { return config == null ? "" : config.androidAppID; } }

    public void initializeMovieReward() { step_ = Step.PREPARING; }
    public bool isPreparedMovieReward() { return step_ == Step.READY; }
    public void playMovieReward() { if (step_ == Step.READY) { step_ = Step.STARTING; } }

    private void Update()
    {
        switch (step_)
        {
            case Step.PREPARING: step_ = Step.READY; onPrepareSuccess?.Invoke(AppId); break;
            case Step.STARTING: step_ = Step.PLAYING; onStartPlaying?.Invoke(AppId, "standin"); break;
            case Step.PLAYING: step_ = Step.CLOSING; onFinishPlaying?.Invoke(AppId, "standin"); break;
            case Step.CLOSING:
                // The next ad is prepared as soon as this one closes.
                onCloseAd?.Invoke(AppId, "standin");
                step_ = Step.READY;
                onPrepareSuccess?.Invoke(AppId);
                break;
        }
    }
}
