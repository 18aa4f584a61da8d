using UnityEngine;
using System.Diagnostics;

/*
 * トリアルクリアチェック.
 */
public class TutorialClear {
	/** デバッグ開始 */
	[Conditional("SX_DEBUG")]
	public static void DebugOn() {
	}
}
