/*
 * Update runs both helpers. BarUpdate is a small state machine that applies BarType to
 * ApplicationChrome's status and navigation bars whenever it differs from the last applied type.
 * The work is spread over frames: one call sets the bar states, and the next forces full screen
 * and records the applied type. BackKeyUpdate opens a quit dialog when Escape, the Android back
 * key, is pressed.
 */
using UnityEngine;

namespace Util
{
    public class AndroidSupport
    {
        public enum BAR_TYPE
        {
            NONE,
            FULL,
            UPONLY,
            DOWNONLY,
            MAX,
        }

        //==============================================

        public static BAR_TYPE BarType { get; set; }       

        /// <summary>
        /// Starts at MAX, which no bar case handles, so the first IDLE check always differs from
        /// BarType and triggers a SET.
        /// </summary>
        public static BAR_TYPE bar_type_ = BAR_TYPE.MAX;
        private enum BAR_STATE
        {
            NONE,
            IDLE,
            SET,
            WAIT,
        }
        private static BAR_STATE bar_state_ = BAR_STATE.NONE;
        public static void BarUpdate()
        {
            switch (bar_state_)
            {
                // The first call only moves to IDLE, so bars are applied no earlier than the third
                // call.
                case BAR_STATE.NONE:

                    //初回のみ更新スキップ
                    bar_state_ = BAR_STATE.IDLE;
                    break;

                case BAR_STATE.IDLE:

                    if (BarType != bar_type_)
                    {
                        bar_state_ = BAR_STATE.SET;
                    }
                    break;

                case BAR_STATE.SET:

                    //バータイプ指定
                    switch (BarType)
                    {
                        // MAX has no case here and leaves the bars unchanged, but the machine
                        // still advances to WAIT.
                        case BAR_TYPE.NONE:
                            ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
                            ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
                            break;

                        case BAR_TYPE.FULL:
                            ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
                            ApplicationChrome.navigationBarState = ApplicationChrome.States.TranslucentOverContent;
                            break;

                        case BAR_TYPE.UPONLY:
                            ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
                            ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
                            break;

                        case BAR_TYPE.DOWNONLY:
                            ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
                            ApplicationChrome.navigationBarState = ApplicationChrome.States.TranslucentOverContent;
                            break;
                    }
                    
                    bar_state_ = BAR_STATE.WAIT;
                    break;

                case BAR_STATE.WAIT:
                    
                    // Runs one call after the bar states are set; bar_type_ changes only here, so
                    // a BarType set in between is picked up at the next IDLE check.
                    Screen.fullScreen = true;
                    
                    //バータイプ更新
                    bar_type_ = BarType;
                    
                    bar_state_ = BAR_STATE.IDLE;
                    break;
            }
        }

        public static void BackKeyUpdate()
        {
            if ( Input.GetKeyDown(KeyCode.Escape) )
            {
                DialogManager.Instance.SetLabel( UserText.QUIT_YES, UserText.QUIT_NO, UserText.QUIT_CLOSE );
                DialogManager.Instance.ShowSelectDialog(UserText.QUIT_TEXT, (result) =>
                {
                    // Only a false result calls Application.Quit.
                    if (result == false) Application.Quit();
                });
            }
        }

        //共通更新
        public static void Update()
        {
            BarUpdate();
            BackKeyUpdate();
        }
    }
}
