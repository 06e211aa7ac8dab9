namespace Jalsato {
using System;
using UnityEngine;

/// <summary>
/// Signs the local user in to Jalsato Platform.
/// </summary>
public class Authorizer
{
	private Authorizer() {}

	/// <summary>
	/// Login. On success the user becomes Platform.GetLocalUser.
	/// </summary>
	/// <param name="onSuccess">It will call with the signed-in user.</param>
	/// <param name="onFailure">It will call with the error message.</param>
	public static void Login(Action<User> onSuccess, Action<string> onFailure)
	{
		GLog.d("Jalsato.Authorizer#Login");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							User user = User.Deserialize(json, true);
							Platform.SetLocalUser(user);
							if (onSuccess != null) {
								onSuccess(user);
							}
						},
						delegate(string json) {
							if (onFailure != null) {
								string msg = MiniJSON.JsonDecode(json) as string;
								onFailure(msg);
							}
						});
					plugin.Call("login", receiver.name, key);
				}
			}
		}
	}

	/// <summary>
	/// Whether the local user is signed in; always false off Android.
	/// </summary>
	public static bool IsAuthorized()
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					return plugin.Call<bool>("isAuthorized");
				}
			}
		}
		return false;
	}
}
}
