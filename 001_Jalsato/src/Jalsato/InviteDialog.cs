namespace Jalsato {
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This class shows the platform UI for Jalsato Platform.
/// Call Show and Dismiss on Android.
/// </summary>
public class InviteDialog : Dialog
{
	public const string KeyToUserId = "to_user_id";
	public const string KeyBody = "body";

	private Hashtable _parameters;

	public InviteDialog() { }

	/// <summary>
	/// Sets the parameters.
	///
	/// Parameter
	/// "to_user_id" : to User ID invite
	/// "body"       : invite body
	/// </summary>
	/// <param name="value">parameters.</param>
	public override Hashtable parameters { set { 
			if (Application.platform == RuntimePlatform.Android) {
				_parameters = value; }
			}
	}

	/// <summary>
	/// Show the specified onOpened and onClosed.
	/// This is an Android method. It is a wrapper for InviteDialog#open in Android Library.
	/// </summary>
	/// <param name="onOpened">It will call when opened.</param>
	/// <param name="onClosed">It will call when closed.</param>
	public override void Show(Action<string> onOpened, Action<string> onClosed)
	{
		GLog.d("Jalsato.InviteDialog#Show");

		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.InviteDialogPlugin");
			try {
				AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				try {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddDialogCallback(
						delegate(string json) {
							if (onOpened != null) {
								onOpened(MiniJSON.JsonDecode(json) as string);
							}
						},
						delegate(string json) {
							if (onClosed != null) {
								onClosed(MiniJSON.JsonDecode(json) as string);
							}
						}
					);
					string jsonParameter = string.Empty;
					if (_parameters != null) {
						jsonParameter = MiniJSON.JsonEncode (_parameters);
					}
					plugin.Call("show", receiver.name, key, jsonParameter);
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
	/// Dismiss this instance.
	/// This is an Android method. It is a wrapper for InviteDialog#dismiss in Android Library.
	/// </summary>
	public override void Dismiss()
	{
		GLog.d("Jalsato.InviteDialog#Dismiss");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.InviteDialogPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					plugin.Call("dismiss");
				}
			}
		}
	}
}
}
