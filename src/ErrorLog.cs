/*
 * DebugOn is empty, and its calls vanish unless SX_DEBUG is defined.
 */
using System.Diagnostics;
using Garrimex;

/**
 * エラーログ.
 */
public class ErrorLog {
	[Conditional("SX_DEBUG")]
	public static void DebugOn() {
	}
}
