/*
 * Empty debug hooks whose calls are compiled out unless SX_DEBUG is defined.
 */
using UnityEngine;
using System.Diagnostics;

public static class DebugHelpMenu {
	[Conditional("SX_DEBUG")]
	public static void Init() {
	}
	[Conditional("SX_DEBUG")]
	public static void OnDestroy() {
	}
}
