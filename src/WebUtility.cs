using UnityEngine;

/// <summary>
/// What requests say about the device and the time.
/// </summary>
public static class WebUtility
{
	public static string GetOs()
	{
		return "android";
	}

	/// <summary>The device's advertising id.</summary>
	public static string GetIdfa()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static string GetDateString()
	{
		return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}
}
