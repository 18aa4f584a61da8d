/*
 * Drives a one-button popup through START, CREATE and MAIN. It builds the animation player from
 * shared data loaded by Init, fills in the text and button label once the player is ready, and
 * draws each frame until the button is tapped and Done is set. TwoWindow shares the static data,
 * so Init must run before any window is updated.
 */
namespace Popup
{
    public class OneWindow : BaseWindow
    {
        protected enum State: int
        {
            START,
            CREATE,
            MAIN,
            END,
        };
        /// <summary>
        /// Shared layout data: ae_one_ serves one-button windows and ae_two_ serves TwoWindow.
        /// </summary>
        protected static byte[] ae_one_ = null;
        protected static byte[] ae_two_ = null;
        protected static Garrimex.Atlas atlas_ = null;
        protected State state_;
        protected Garrimex.AePlayer ae_;
        protected string text_;
        protected string button_;
        public OneWindow (string text, string button)
        {
            text_ = text;
            button_ = button;
        }
        public override void Update ()
        {
            switch (state_)
            {
                case State.START:
                    ae_ = Garrimex.AePlayer.CreateAsync (ae_one_, atlas_);
                    state_ = State.CREATE;
                    break;
                case State.CREATE:
                    // Waits until the player is ready and no touch is pressed, so a touch still
                    // held from before the window appeared cannot tap its button.
                    if (ae_.Ready && !Garrimex.Touch.Push ())
                    {
                        ae_.Play ();
                        ae_ [19].String = text_;
                        ae_ [18].String = button_;
                        state_ = State.MAIN;
                    }
                    break;
                case State.MAIN:
                    if (ae_ [17].Tap)
                    {
                        ae_.Delete ();
                        ae_ = null;
                        state_ = State.END;
                        Done = true;
                    }
                    else
                    {
                        // Draws on the front layer, then switches back to the main layer for the
                        // rest of the frame's drawing.
                        Garrimex.Graphic.SetLayer (Garrimex.Layer.FRONT);
                        ae_.Disp ();
                        Garrimex.Graphic.SetLayer (Garrimex.Layer.MAIN);
                    }
                    break;
            }
        }
        public static void Init ()
        {
            atlas_ = Loader.PkgAtlas.Load (Id.PkgAtlas.SYSWINDOW);
            UnityEngine.TextAsset ta = UnityEngine.Resources.Load<UnityEngine.TextAsset> (Data.PkgAeList [4]);
            ae_one_ = ta.bytes;
            ta = UnityEngine.Resources.Load<UnityEngine.TextAsset> (Data.PkgAeList [3]);
            ae_two_ = ta.bytes;
        }
        /// <summary>
        /// Only the atlas is released; the byte arrays stay until Init replaces them.
        /// </summary>
        public static void OnDestroy ()
        {
            if (atlas_ != null)
            {
                atlas_.Delete ();
                atlas_ = null;
            }
        }
    }
}
