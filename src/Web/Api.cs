/*
 * Base for one encrypted request to the game server, advanced by calling Update each frame. A
 * subclass constructor fills Model, Method and Body. The base constructor picks the target URL,
 * may first construct an ApiUnsendData for pending unsent JSON, hands itself to System.SetApi and
 * starts in INIT. Update builds the envelope and posts it; on a normal reply it decrypts the reply
 * and passes the body to the subclass's Finish. Other replies open popups that lead to a retry,
 * back to NONE, or to a scene change to jump_.
 */
using UnityEngine;
using System;

namespace Web
{
    public abstract class Api
    {
        private enum State
        {
            NONE,               // 何もしてない
            INIT,               // 最初。開始処理
            START,              // 通信開始 -> WAIT
            WAIT,               // レスポンス待ち -> RETRY
            RETRY,              // リトライ処理 -> START
            ERROR_WINDOW,       // エラーウィンドウ表示中 -> SCENE_CHANGE
            ERROR_HACK_WINDOW,  // ハック判定ウィンドウ表示中 -> NONE
            ERROR_USER_DELETE,  // ユーザー削除エラーウィンドウ表示中 -> SCENE_CHANGE
            ERROR_API,          // APIエラーウィンドウ表示中 -> START / SCENE_CHANGE
            SCENE_CHANGE,       // シーン切り替え開始 -> SCENE_CHANGE_FADE
            SCENE_CHANGE_FADE,  // シーン切り替え中
        }

        /// <summary>
        /// Outer envelope posted as JSON. It is created once per request in INIT, so a retry reuses
        /// the same hash, date and iv and only raises retry.
        /// </summary>
        public class CommonSendData
        {
            public string hash;
            public string date;
            public string iv;
            public int retry;
            public string bodys;

            public CommonSendData()
            {
                hash = System.UserId;
                date = WebUtility.GetDateString();
                // iv is a fresh 32-character random string per request; the same value encrypts
                // the outgoing bodys and decrypts the reply.
                iv = AESManager.RandomString(32);
            }
        }
        /// <summary>
        /// Outer reply: result is read as a ResultCode, bodys is encrypted like the request, and
        /// error holds a message, or for SERVER_MSG a ServerMsgData JSON.
        /// </summary>
        public class CommonResultData
        {
            public int result;
            public string bodys;
            public string error;
        }
        /// <summary>
        /// Inner payload naming the server model and method; it is serialized as a list and
        /// encrypted into CommonSendData.bodys, and the reply's first entry supplies the body given
        /// to Finish.
        /// </summary>
        [Serializable]
        public class CommonBodysData
        {
            public string model;
            public string method;
            public string update_flag;
            public string body;
        }
        [Serializable]
        public class QuestCountSendData
        {
            public string label;
            public int count;
        }
        [Serializable]
        public class ResultQuestCountData
        {
            public string label;
            public int count;
        }

        [Serializable]
        public class ResultUnitData
        {
            public int id;
            public string label;
            public int rank;
            public int lv;
            public int weapon_id;
            public int max_hp;
            public int hp;
            public int sort_id;
            public int escape_floor;
        }

        [Serializable]
        public class ResultWeaponData
        {
            public int server_id;

            /// <summary>
            /// ソートに必要なマスターID
            /// </summary>
            public int local_id;

            /// <summary>
            /// マスタテキストにあるラベル
            /// </summary>
            public string label;

            public int lv;

            /// <summary>
            /// 装備しているユニットのID。外された場合は「-1」になります。
            /// </summary>
            public int equip_hero_id;
        }

        /// <summary>
        /// Static, so every instance shares it: each constructor overwrites it, and START posts to
        /// whatever the most recently constructed request set.
        /// </summary>
        private static string URL = string.Empty;
        static string URL_BASE
        {
            get
            {
                return Garrimex.ServerUrl.API + API_METHOD;
            }
        }
        const string API_METHOD = "Api/abs_api";
        protected const string UPDATE_FLAG_TRUE = "1";
        protected const string UPDATE_FLAG_FALSE = "0";

        CommonSendData send_;
        private CommonBodysData bodys_ = new CommonBodysData();
        private UnityEngine.Networking.UnityWebRequest uwr_;
        private State state_;
        private Popup.OneWindow win1_;
        private Popup.TwoWindow win2_;

        /// <summary>
        /// 通信状態がコネクトスタートしているかどうか
        /// もちろん、成功したかどうかは別
        /// </summary>
        public bool Done
        {
            get;
            private set;
        }

        /// <summary>
        /// Write-only setters that store straight into bodys_; subclasses set them in their
        /// constructor, before START serializes bodys_ on a later Update.
        /// </summary>
        protected string Model
        {
            set
            {
                bodys_.model = value;
            }
        }
        protected string Method
        {
            set
            {
                bodys_.method = value;
            }
        }
        protected string Body
        {
            set
            {
                bodys_.body = value;
            }
        }
        protected string UpdateFlag
        {
            set
            {
                bodys_.update_flag = value;
            }
        }

        /// <summary>
        /// Scene name loaded in SCENE_CHANGE_FADE; most error codes set it to Restart.
        /// </summary>
        private string jump_;

        protected Api(bool unsent = true)
        {
            // The default target is Garrimex.ServerUrl.API followed by the API path, read anew on
            // each construction.
            URL = URL_BASE;
            UpdateFlag = UPDATE_FLAG_TRUE;
            // When unsent is true and UnsentData reports pending JSON, an ApiUnsendData is built
            // from it before this request is registered; subclasses pass false to skip this.
            if (unsent && UnsentData.ExistJson)
            {
                new ApiUnsendData(UnsentData.Json);
            }
            Done = false;
            // Registered through System.SetApi; a normal reply releases it via System.EndApi, and
            // a scene change releases it via System.ClearApi.
            System.SetApi(this);
            state_ = State.INIT;
        }

        protected Api(string url, bool unsent = true)
        {
            // Used for a host other than the default; this also replaces the shared URL.
            URL = url;
            UpdateFlag = UPDATE_FLAG_TRUE;
            if (unsent && UnsentData.ExistJson)
            {
                new ApiUnsendData(UnsentData.Json);
            }
            Done = false;
            System.SetApi(this);
            state_ = State.INIT;
        }

        public class ResultSummonData
        {
            public ResultSummonListData[] list;
            public int update;
        }

        [Serializable]
        public class ResultSummonListData
        {
            public int id;
            public string label;
            public uint sx_coin;

            /// <summary>
            /// 最後召喚してから 60 秒経過している
            /// </summary>
            public int summoned;
        }

        [Serializable]
        public class ResultSxCoinData
        {
            public uint pay;
            public uint ads;
            public uint free;
        }

        [Serializable]
        public class ResultItemData
        {
            public int id;
            public string label;
            public int count;
        }

        [Serializable]
        public class ResultShopData
        {
            public string label;
            public int count;
            public int limit;
        }

        [Serializable]
        public class ResultPayShopData
        {
            public int id;
            public string label;
            public string product_id;
            public string start_at;
            public string end_at;
        }

        [Serializable]
        public class ResultShopEffectData
        {
            /// <summary>
            /// 効果ID
            /// </summary>
            public int mode;
            public int rate;
            public int time;
        }

        public class ServerMsgData
        {
            public string msg;
            public string jump;
            public string btn;
        }

        /// <summary>
        /// スタート直前の処理。溜まっているファイル群送信などしたい。
        /// </summary>
        protected virtual void StartWebRequest()
        {

        }

        /// <summary>
        /// Receives the decrypted inner body only for a NORMAL result; subclasses parse it here,
        /// before Done becomes true.
        /// </summary>
        protected virtual void Finish(string bodys)
        {
        }

        public void Update()
        {
            switch (state_)
            {
                // INIT lasts one frame: it runs the StartWebRequest hook and creates a new
                // envelope, and the request goes out on the next Update.
                case State.INIT:
                    StartWebRequest();
                    send_ = new CommonSendData();
                    state_ = State.START;
                    break;
                case State.START:
                    var form = new WWWForm();
                    // Re-encrypted on every START, so a retry sends the current bodys_ under the
                    // same iv.
                    var bodys = JsonHelper.ToJsonList(bodys_);
                    send_.bodys = AESManager.EncryptRJ256(send_.iv, bodys);
                    var json = JsonUtility.ToJson(send_);
                    form.AddField("post", json);
                    // Icon.Active stays on while the request is in flight and is cleared on every
                    // path out of WAIT after the request ends.
                    Icon.Active = true;
                    uwr_ = UnityEngine.Networking.UnityWebRequest.Post(URL, form);
                    uwr_.Send();
                    state_ = State.WAIT;
                    break;
                case State.WAIT:
                    // A transport failure and a null reply text both show the normal error popup
                    // and go to RETRY, which resends once the popup is closed.
                    if (uwr_.isError)
                    {
                        uwr_.Dispose();
                        uwr_ = null;
                        Icon.Active = false;
                        win1_ = new Popup.OneWindow(UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN);
                        System.Error = true;
                        state_ = State.RETRY;
                    }
                    else if (uwr_.isDone)
                    {
                        var reply = uwr_.downloadHandler.text;
                        if (reply == null)
                        {
                            uwr_.Dispose();
                            uwr_ = null;
                            Icon.Active = false;
                            win1_ = new Popup.OneWindow(UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN);
                            System.Error = true;
                            state_ = State.RETRY;
                            return;
                        }
                        var result = JsonUtility.FromJson<CommonResultData>(reply);
                        uwr_.Dispose();
                        uwr_ = null;
                        Icon.Active = false;
                        // Each code picks the popup and the next state; codes that restart set
                        // jump_ so SCENE_CHANGE_FADE knows which scene to load.
                        switch ((ResultCode)result.result)
                        {
                            case ResultCode.NORMAL:
                                var reply_bodys = AESManager.DecryptRJ256(send_.iv, result.bodys);
                                // Only the first element of the decrypted list is used.
                                var result_body = JsonHelper.FromJsonList<CommonBodysData>(reply_bodys)[0];
                                Finish(result_body.body);
                                // Done is set only here, after Finish has stored the result, so
                                // callers can poll Done and then read Result.
                                Done = true;
                                System.EndApi();
                                state_ = State.NONE;
                                break;
                            case ResultCode.TRANS_ERROR:
                            case ResultCode.ERROR_API:
                                win2_ = new Popup.TwoWindow(UserText.WEB_API_ERROR_TEXT + result.error, UserText.WEB_API_ERROR_BTN1, UserText.WEB_API_ERROR_BTN2);
                                System.Error = true;
                                state_ = State.ERROR_API;
                                break;
                            // メンテナンス中。強制再起動させる
                            case ResultCode.MAINTENANCE:
                                // Maintenance skips any popup and goes straight to the restart
                                // fade.
                                jump_ = "Restart";
                                System.Error = true;
                                state_ = State.SCENE_CHANGE;
                                break;
                            // メンテ開け。強制再起動
                            case ResultCode.RESTART:
                                win1_ = new Popup.OkWindow(UserText.WEB_RESTART_TEXT);
                                jump_ = "Restart";
                                System.Error = true;
                                state_ = State.ERROR_WINDOW;
                                break;
                            case ResultCode.USER_ERROR:
                                // A user error goes through ERROR_USER_DELETE, so stored
                                // preferences are wiped after the popup closes.
                                win1_ = new Popup.OkWindow(UserText.WEB_USER_ERROR_TEXT);
                                jump_ = "Restart";
                                System.Error = true;
                                state_ = State.ERROR_USER_DELETE;
                                break;
                            case ResultCode.RETRY_ERROR:
                                win1_ = new Popup.OkWindow(UserText.WEB_RETRY_ERROR_TEXT);
                                jump_ = "Restart";
                                System.Error = true;
                                state_ = State.ERROR_WINDOW;
                                break;
                            // 任意のメッセージ
                            case ResultCode.SERVER_MSG:
                                // The error field carries its own JSON with the text, the button
                                // label and the scene name to jump to.
                                var result_msg = JsonUtility.FromJson<ServerMsgData>(result.error);
                                win1_ = new Popup.OneWindow(result_msg.msg, result_msg.btn);
                                jump_ = result_msg.jump;
                                System.Error = true;
                                state_ = State.ERROR_WINDOW;
                                break;
                            // On the warning path no error flag is set, and closing the popup ends
                            // at NONE without Finish or Done.
                            case ResultCode.USER_WARNNING:
                                win1_ = new Popup.OkWindow(UserText.WEB_USER_WARNNING_TEXT);
                                state_ = State.ERROR_HACK_WINDOW;
                                break;
                            case ResultCode.USER_BAN:
                                win1_ = new Popup.OkWindow(UserText.WEB_USER_BAN_TEXT);
                                jump_ = "Restart";
                                System.Error = true;
                                state_ = State.ERROR_WINDOW;
                                break;
                        }
                    }
                    break;
                //	１段階リトライ
                case State.RETRY:
                    if (win1_.Done)
                    {
                        // A retry resends the same envelope with the counter one higher, so the
                        // first retry sends retry 1.
                        send_.retry += 1;    // リトライカウントを上げて再接続
                        System.Error = false;
                        state_ = State.START;
                    }
                    break;
                case State.ERROR_WINDOW:
                    if (win1_.Done)
                    {
                        win1_ = null;
                        System.Error = false;
                        state_ = State.SCENE_CHANGE;
                    }
                    break;
                case State.ERROR_HACK_WINDOW:
                    if (win1_.Done)
                    {
                        win1_ = null;
                        state_ = State.NONE;
                    }
                    break;
                // ユーザー削除エラー
                case State.ERROR_USER_DELETE:
                    if (win1_.Done)
                    {
                        win1_ = null;
                        UnityEngine.PlayerPrefs.DeleteAll();
                        System.Error = false;
                        state_ = State.SCENE_CHANGE;
                    }
                    break;
                case State.ERROR_API:
                    if (win2_.Done)
                    {
                        // On the two-button popup, Result false retries and true gives up and
                        // restarts.
                        if (!win2_.Result)
                        {
                            send_.retry += 1;    // リトライカウントを上げて再接続
                            System.Error = false;
                            state_ = State.START;
                        }
                        else
                        {
                            jump_ = "Restart";
                            state_ = State.SCENE_CHANGE;
                        }
                    }
                    break;
                case State.SCENE_CHANGE:
                    // The BGM stop and the screen fade-out both start in one frame, each over 0.5
                    // seconds.
                    BgmPlayer.Stop(0.5f);
                    Garrimex.Fade.Out(0.5f);
                    state_ = State.SCENE_CHANGE_FADE;
                    break;
                case State.SCENE_CHANGE_FADE:
                    // The scene loads only after the fade has finished and the loader is idle.
                    if (Garrimex.Fade.Check() == false
                        && !Loader.System.Loading)
                    {
                        // Clears the error flag, loads jump_ and then clears the registered
                        // request.
                        System.Error = false;
                        GameManager.LoadScene(jump_);
                        System.ClearApi();
                    }
                    break;
            }
        }
    }
}
