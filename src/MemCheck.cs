using UnityEngine;
using Garrimex;
using System.Diagnostics;

/**
 * メモリチェック.
 */
public class MemCheck {
	/** デバッグ開始 */
	[Conditional("SX_DEBUG")]
	public static void DebugOn() {
	}
}
