/*
 * Polls ServerError through a task that Init registers. While an error is active it shows one
 * popup at a time, and once that popup reports Done it drops it and calls ServerError.Retry.
 */
using UnityEngine;
using Garrimex;

public class ErrorMessage {
	public static void Init() {
		task_ = new Task( Update, Priority.SYSTEM_SCENE_MAIN );
	}
	
	public static void OnDestroy() {
		if( task_ != null ) {
			task_.Clear();
			task_ = null;
		}
	}
	
	private static void Update() {
		if( ServerError.Active ) {
			if( win_ == null ) {
				win_   = new Popup.OneWindow( UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN );
			} else {
				if( win_.Done ) {
					win_ = null;
					ServerError.Retry();
				}
			}
		}
	}

	private static	Task			task_ = null;
	private static	Popup.OneWindow	win_;
}
