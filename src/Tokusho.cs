/*
 * Shows the legal-notice view as a small state machine: Start pauses the game and sets OPEN;
 * Update opens the view through Terms, waits for Terms.Finish, then sets Done, clears Open and
 * unpauses.
 */
using UnityEngine;
using Garrimex;

/// <summary>
/// 特商法表記を表示します.
/// </summary>
public struct Tokusho {
  /// <summary>
  /// INIT, the default value, does nothing until Start is called.
  /// </summary>
  private enum State {
    INIT,
    OPEN,
    WAIT,
    END,
  }

  private Popup.OneWindow win1_;
  private State state_;

  /// <summary>
  /// 開始.
  /// </summary>
  public void Start() {
    Done = false;
    Open = true;
    state_ = State.OPEN;
    Main.Pause = true;
  }

  /// <summary>
  /// 終了フラグ.
  /// </summary>
  public bool Done {
    get;
    private set;
  }

  /// <summary>
  /// 開始フラグ.
  /// </summary>
  public bool Open {
    get;
    private set;
  }

  /// <summary>
  /// 更新.
  /// </summary>
  public void Update() {
    switch (state_) {
    case State.OPEN:
      Terms.OpenTokusho();
      state_ = State.WAIT;
      break;

    case State.WAIT:
      Terms.Update();
      if (Terms.Finish) {
        state_ = State.END;
      }
      break;

    case State.END:
      Done = true;
      Open = false;
      Main.Pause = false;
      break;

    default:
      break;
    }
  }
}
