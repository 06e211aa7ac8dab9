/*
 * Static logging helpers that pass messages straight to Unity's Debug log at error, warning or
 * plain level; i and d write at the same plain level. The three Print methods emit fixed warnings
 * through w, telling callers which APIs are limited to one platform or unsupported.
 */
using UnityEngine;
using Jalsato;

public class GLog
{
	/// <summary>
	/// Log an Error.
	/// </summary>
	public static void e(string msg)
	{
		Debug.LogError(msg);
	}

	/// <summary>
	/// Log a Warning.
	/// </summary>
	public static void w(string msg)
	{
		Debug.LogWarning(msg);
	}

	/// <summary>
	/// Log an Info.
	/// </summary>
	public static void i(string msg)
	{
		Debug.Log(msg);
	}

	/// <summary>
	/// Log a Debugging.
	/// </summary>
	public static void d(string msg)
	{
		Debug.Log(msg);
	}

	/// <summary>
	/// This API is only available on Android.
	/// </summary>
	public static void PrintOnlyAndroid()
	{
		w("This API is only available on Android.");
	}

	/// <summary>
	/// This API is only available on iOS.
	/// </summary>
	public static void PrintOnlyIOS()
	{
		w("This API is only available on iOS.");
	}

	/// <summary>
	/// This API is not available on JALSATO Platform SDK for Unity.
	/// </summary>
	public static void PrintNotSupported()
	{
		w("This API is not available on JALSATO Platform SDK for Unity.");
	}
}
