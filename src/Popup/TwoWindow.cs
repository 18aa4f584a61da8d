/*
 * Two-button popup built on OneWindow's state flow. It uses the two-button layout data, adds a
 * label for the second button and records in Result which button closed the window. Callers should
 * read Result only after Done is true.
 */
using Garrimex;
namespace Popup
{
    public class TwoWindow : OneWindow
    {
        /// <summary>タップの結果 false 左 true 右</summary>
        public bool Result{ get; private set; }
        protected string button2_;

        public TwoWindow (string text, string button1, string button2) : base (text, button1)
        {
            button2_ = button2;
        }
        public override void Update ()
        {
            switch (state_)
            {
                case State.START:
                    ae_ = AePlayer.CreateAsync (ae_two_, atlas_);
                    state_ = State.CREATE;
                    break;
                case State.CREATE:
                    // As in OneWindow, setup waits until no touch is held.
                    if (ae_.Ready && !Touch.Push ())
                    {
                        ae_.Play ();
                        ae_ [21].String = text_;
                        ae_ [19].String = button_;
                        ae_ [20].String = button2_;
                        state_ = State.MAIN;
                    }
                    break;
                case State.MAIN:
                    // Either button closes the window. The first one checked sets Result false and
                    // the other sets it true; if both report a tap in the same frame, the first
                    // wins.
                    if (ae_ [17].Tap)
                    {
                        Result = false;
                        ae_.Delete ();
                        ae_ = null;
                        state_ = State.END;
                        Done = true;
                    }
                    else if (ae_ [18].Tap)
                    {
                        Result = true;
                        ae_.Delete ();
                        ae_ = null;
                        state_ = State.END;
                        Done = true;
                    }
                    else
                    {
                        Graphic.SetLayer (Layer.FRONT);
                        ae_.Disp ();
                        Graphic.SetLayer (Layer.MAIN);
                    }
                    break;
            }
        }
    }
}
