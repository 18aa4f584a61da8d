/*
 * Gives static access to one ad manager instance. Init creates it as an AdfurikunManager on a new
 * GameObject that survives scene loads. The static calls forward to protected virtuals that a
 * subclass overrides; with no instance they return false or do nothing, and the base virtuals do
 * the same. The callback setters store handlers in the instance's fields, which the subclass
 * invokes.
 */
using UnityEngine;
using System;

public class AdsManager : MonoBehaviour
{
	// シングルトンインスタンス.
	private static AdsManager instance_ = null;

	/// <summary>
	/// Null means no handler; the subclass checks each one before invoking it.
	/// </summary>
	protected System.Action onPrepared = null;
	protected System.Action onStart = null;
	protected System.Action onFinished = null;
	protected System.Action onFailed = null;
	protected System.Action onClose = null;

	public static void Init()
	{
		// Repeated calls are ignored, so at most one instance exists at a time.
		if (instance_ == null) {
			// 広告でクリエイト.
			var obj = new GameObject ("Adfurikun");
			instance_ = obj.AddComponent<AdfurikunManager> ();

			DontDestroyOnLoad (instance_);
		}
	}

	public static void Destroy()
	{
		// Unity's bool conversion is also false for an object that was already destroyed.
		if (instance_) {
			DestroyObject (instance_.gameObject);
			instance_ = null;
		}
	}

	public static Action OnPrepared {
		set {
			// A handler set while no instance exists is dropped, so callers must call Init first.
			if (instance_ != null) {
				instance_.onPrepared = value;
			}
		}
	}

	public static Action OnStart {
		set {
			if (instance_ != null) {
				instance_.onStart = value;
			}
		}
	}

	public static Action OnFinished {
		set {
			if (instance_ != null) {
				instance_.onFinished = value;
			}
		}
	}

	public static Action OnFailed {
		set {
			if (instance_ != null) {
				instance_.onFailed = value;
			}
		}
	}

	public static Action OnClose {
		set {
			if (instance_ != null) {
				instance_.onClose = value;
			}
		}
	}

	/*! @brief Start a ads. */
	public static bool StartAds()
	{
		if (instance_ != null) {
			return instance_.startAds ();
		} else {
			return false;
		}
	}

	/*! @brief Determine if ads are available. */
	public static bool IsReady()
	{
		if (instance_ != null) {
			return instance_.isReady ();
		} else {
			return false;
		}
	}

	/*! @brief Start ads playback. */
	public static bool PlayAds()
	{
		if (instance_ != null) {
			return instance_.playAds ();
		} else {
			return false;
		}
	}

	/*! @brief End ads. */
	public static void EndAds()
	{
		if (instance_ != null) {
			instance_.endAds ();
		}
	}

	/// protected methods ---------------------------------------------------------------

	/*! @brief Determine if ads are available. */
	protected virtual bool isReady()
	{
		return false;
	}

	/*! @brief Start a ads. */
	protected virtual bool startAds()
	{
		return false;
	}

	/*! @brief Start ads playback. */
	protected virtual bool playAds()
	{
		return false;
	}

	/*! @brief End ads. */
	protected virtual void endAds()
	{

	}

	/// Debug only methods ---------------------------------------------------------------

	protected virtual void debugOn()
	{
	
	}

	/// <summary>
	/// Calls to DebugOn are removed at compile time unless SX_DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("SX_DEBUG")]
	public static void DebugOn()
	{
	}

}
