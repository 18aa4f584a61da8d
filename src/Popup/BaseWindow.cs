/*
 * Base for popup windows. Constructing one queues it with Popup.System, which calls Update each
 * frame until Done is set and then calls Delete.
 */
namespace Popup
{
    public class BaseWindow
    {
        /// <summary>最初のウィンドウから順につなげる</summary>
        public BaseWindow Next = null;
        /// <summary>終了フラグ</summary>
        public bool Done{ get; protected set; }

        protected BaseWindow ()
        {
            Done = false;
            System.StartWindow (this); // システムに登録
        }
        public virtual void Update ()
        {
            Done = true;
        }
        public virtual void Delete ()
        {
        }
    }
}
