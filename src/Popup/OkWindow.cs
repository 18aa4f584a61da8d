/*
 * One-button dialog whose button label is fixed to the full-width ＯＫ text.
 */
namespace Popup
{
    public class OkWindow : OneWindow
    {
        /// <summary>文言を変えて表示</summary>
        public OkWindow (string text) : base (text, "ＯＫ") {}
    }
}
