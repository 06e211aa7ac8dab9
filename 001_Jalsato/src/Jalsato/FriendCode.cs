/*
 * Wraps an Android friend code plugin. On Android, each static method gets the plugin singleton
 * and registers a success and a failure delegate with the shared JalsatoReceiver under a returned
 * key. It then passes the receiver's name and that key to the Java call, and the result comes back
 * as JSON. The delegates decode that JSON with MiniJSON before invoking the caller's callbacks,
 * and code-returning calls build FriendCode instances through ParseCodeJson. On other platforms
 * the methods do nothing and no callback runs, apart from the argument checks in LoadFriends.
 */
namespace Jalsato {
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// A data class represents a Friend Code object.
/// </summary>
public class FriendCode
{
	public const int MaxFriendCount = 65535;

	private string _code;
	private string _expireTime;

	/// <summary>
	/// Private, so instances come only from ParseCodeJson inside this class.
	/// </summary>
	private FriendCode() {}

	public static void LoadCode(Action<FriendCode> onSuccess, Action<string> onFailure)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					// The key returned here identifies this delegate pair; sending it with
					// receiver.name to the Java side is what lets the later JSON reply reach these
					// delegates rather than another pending call's.
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							FriendCode code = ParseCodeJson(json);
							onSuccess(code);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							// A failure payload that is not a JSON string decodes to null, so
							// onFailure then receives null instead of a message.
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);
					
					// The plugin and class handles are released in the finally blocks right after
					// this call is made; the reply is delivered through the receiver, not through
					// these handles.
					plugin.Call ("loadCode", receiver.name, key);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	public static void LoadFriends(int startIndex, int pageSize, Action<string[]> onSuccess, Action<string> onFailure)
	{
		// These checks run before the platform test, so a bad argument fails synchronously on
		// every platform. For example, startIndex 0 or pageSize -1 fails here, while startIndex 1
		// with pageSize 20 reaches the plugin.
		if (startIndex <= 0) {
			onFailure("Invalid argument: startIndex must be larger than 0");
			return;
		}
		if (pageSize <= 0) {
			onFailure("Invalid argument: pageSize must be larger than 0");
			return;
		}

		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							// Not return type Array, so instead use as ArrayList.
							ArrayList friendIds = MiniJSON.JsonDecode (json) as ArrayList;
							// Copies the decoded list into a typed array in order, so the JSON
							// ["u1","u2"] yields a two-element string array; an element that is
							// not a string makes the cast throw.
							string[] result = new string[friendIds.Count];
							for(int i = 0; i < friendIds.Count; i++) {
								result[i] = (string)friendIds[i];
							}
							onSuccess(result);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);

					plugin.Call ("loadFriends", receiver.name, key, startIndex, pageSize);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	public static void LoadOwner(Action<string> onSuccess, Action<string> onFailure)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							// The owner id arrives as a bare JSON string; any other JSON shape
							// decodes to null and onSuccess gets null.
							string ownerId = MiniJSON.JsonDecode (json) as string;
							onSuccess (ownerId);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);
					
					plugin.Call ("loadOwner", receiver.name, key);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	public static void RequestCode(string expireTime, Action<FriendCode> onSuccess, Action<string> onFailure)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							FriendCode code = ParseCodeJson(json);
							onSuccess(code);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);
					
					// A null expiry is sent as an empty string so the Java call always receives a
					// string argument; any other value is passed through unchanged.
					if (expireTime == null) {
						expireTime = string.Empty;
					}
					
					plugin.Call ("requestCode", receiver.name, key, expireTime);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	public static void VerifyCode(string code, Action<bool> onSuccess, Action<string> onFailure)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							// The success payload is ignored and true is reported; a rejected code
							// arrives through onFailure, so onSuccess is never given false here.
							onSuccess(true);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);
					
					plugin.Call ("verifyCode", receiver.name, key, code);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	public static void DeleteCode(Action<bool> onSuccess, Action<string> onFailure)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback (
						delegate(string json) {
						if (onSuccess != null) {
							// As in VerifyCode, the reply body is not read; reaching the success
							// path alone means true.
							onSuccess (true);
						}
					}, delegate(string json) {
						if (onFailure != null) {
							string msg = MiniJSON.JsonDecode (json) as string;
							onFailure (msg);
						}
					}, null);

					plugin.Call ("deleteCode", receiver.name, key);
				} finally {
					if (plugin != null) {
						plugin.Dispose();
					}
				}
			} finally {
				if (pluginClass != null) {
					pluginClass.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Writes one line per field, and a null field prints as empty text: code "AB12" with no expiry
	/// gives "code= AB12\nexpireTime= \n".
	/// </summary>
	public override string ToString() {
		StringBuilder sb = new StringBuilder (256);
		sb.AppendFormat ("code= {0}\n", code);
		sb.AppendFormat ("expireTime= {0}\n", expireTime);
		return sb.ToString ();
	}

	public string code { get { return _code; } set { _code = value; } }

	public string expireTime { get { return _expireTime; } set { _expireTime = value; } }

	private static FriendCode ParseCodeJson(string json)
	{
		// If the JSON is not an object, or a key is absent, the matching field stays null, but a
		// FriendCode is still returned. A present value that is not a string makes the cast throw.
		Hashtable dict = MiniJSON.JsonDecode (json) as Hashtable;
		FriendCode code = new FriendCode ();
		if (dict != null && dict.ContainsKey ("code")) {
			code.code = (string)dict["code"];
		}
		if (dict != null && dict.ContainsKey("expireTime")) {
			code.expireTime = (string)dict["expireTime"];
		}
		return code;
	}
}
}
