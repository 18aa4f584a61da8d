/*
 * Debug-console entry points whose calls the compiler removes unless SX_DEBUG is defined, so
 * callers need no guards; the bodies are empty.
 */
using UnityEngine;
using System.Diagnostics;

public class DebugConsole : MonoBehaviour {
	public delegate void DebugOnGUI();

	[Conditional("SX_DEBUG")]
	public static void Set(string name, DebugOnGUI ongui, bool inwindow = true) {
	}

	[Conditional("SX_DEBUG")]
	public static void Clear(string name) {
	}

	[Conditional("SX_DEBUG")]
	public static void Create() {
	}

	[Conditional("SX_DEBUG")]
	public static void ClearAll() {
	}
}
