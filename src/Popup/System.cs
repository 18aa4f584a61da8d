/*
 * Keeps popups in a singly linked queue and runs only the head window each frame, from a task that
 * Init registers. When the head finishes, it is deleted and the next window starts. Touch input is
 * enabled only during the head window's Update, so other code sees touch disabled while any popup
 * is queued.
 */
namespace Popup
{
    using Garrimex;
    public static class System
    {
        public static bool Active{ get; private set; }
        static BaseWindow entry_ = null;
        /// <summary>ウィンドウを追加(つなげる)</summary>
        public static void StartWindow (BaseWindow win)
        {
            // The first window starts the queue and takes over touch; later windows are appended
            // at the tail and wait their turn.
            if (entry_ == null)
            {
                entry_ = win;
                Active = true;
                Touch.Enable = false; // 後に出たボタンを押させない
            }
            else
            {
                BaseWindow bw = entry_;
                while (bw.Next != null)
                {
                    bw = bw.Next;
                }
                bw.Next = win;
            }
        }
        static void Update ()
        {
            if (Active)
            {
                Touch.Enable = true;
                entry_.Update ();
                Touch.Enable = false;
                if (entry_.Done)
                {
                    entry_.Delete ();
                    // Moving to Next starts the following window on the next frame; touch is
                    // restored only when the queue is empty.
                    entry_ = entry_.Next;
                    if (entry_ == null)
                    {
                        Active = false;
                        Touch.Enable = true;
                    }
                }
            }
        }
        public static void Init ()
        {
            Active = false;
            OneWindow.Init ();
            Task.Create (Update, Priority.USER_PUPUP_UPDATE);
        }
        public static void OnDestroy ()
        {
            OneWindow.OnDestroy ();
            // Deletes every queued window in order, ending with an empty queue.
            while (entry_ != null)
            {
                entry_.Delete ();
                entry_ = entry_.Next;
            }
        }
    }
}
