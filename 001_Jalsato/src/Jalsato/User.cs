/*
 * Models platform users and loads them through the Android UserPlugin. Each call registers a
 * success and a failure delegate with the shared JalsatoReceiver and hands the plugin the
 * receiver's name and the key it returned. Deserialize and FromHashtable turn the answer's JSON
 * into a User, with the authenticated flag supplied by the caller rather than the JSON.
 * LoadFriends fills this instance's friends from a JSON array of users. Off Android no call is
 * made and no callback runs.
 */
namespace Jalsato {
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A user of Jalsato Platform. The local user is the one Authorizer.Login returns.
/// </summary>
public class User : ILocalUser
{
	private string _id;
	private string _nickname;
	private bool _authenticated;
	/// <summary>
	/// Starts empty, so friends is never null, even before LoadFriends.
	/// </summary>
	private IUserProfile[] _friends = new IUserProfile[0];

	private User() {}

	/// <summary>
	/// Loads the user of that id.
	/// </summary>
	public static void LoadUser(string userId, Action<User> onSuccess, Action<string> onFailure)
	{
		GLog.d("Jalsato.User#LoadUser");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.UserPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							if (onSuccess != null) {
								// Users loaded by id are never marked authenticated; of the calls
								// shown, only Authorizer passes true.
								onSuccess(Deserialize(json, false));
							}
						},
						delegate(string json) {
							if (onFailure != null) {
								// The failure payload is decoded as JSON; when it is not a JSON
								// string, the message passed on is null.
								string msg = MiniJSON.JsonDecode(json) as string;
								onFailure(msg);
							}
						});
					plugin.Call("loadUser", receiver.name, key, userId);
				}
			}
		}
	}

	/// <summary>
	/// Loads this user's friends into friends; the callback gets whether that worked.
	/// </summary>
	public void LoadFriends(Action<bool> callback)
	{
		GLog.d("Jalsato.User#LoadFriends");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.UserPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							ArrayList list = MiniJSON.JsonDecode(json) as ArrayList;
							// On a non-array answer the previous friends stay in place and the
							// callback gets false.
							if (list != null) {
								_friends = new IUserProfile[list.Count];
								for (int i = 0; i < list.Count; i++) {
									_friends[i] = FromHashtable(list[i] as Hashtable, false);
								}
							}
							if (callback != null) {
								callback(list != null);
							}
						},
						delegate(string json) {
							if (callback != null) {
								callback(false);
							}
						});
					// Asks for the friends of this instance's id, which is null if the answer it
					// came from had no id.
					plugin.Call("loadFriends", receiver.name, key, _id);
				}
			}
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder(256);
		sb.AppendFormat("id= {0}\n", id);
		sb.AppendFormat("nickname= {0}\n", userName);
		return sb.ToString();
	}

	public string id { get { return _id; } }

	public string userName { get { return _nickname; } }

	public bool authenticated { get { return _authenticated; } }

	public IUserProfile[] friends { get { return _friends; } }

	internal static User Deserialize(string json, bool authenticated)
	{
		// Text that is not a JSON object still yields a User, with null id and nickname.
		return FromHashtable(MiniJSON.JsonDecode(json) as Hashtable, authenticated);
	}

	private static User FromHashtable(Hashtable dict, bool authenticated)
	{
		User user = new User();
		user._authenticated = authenticated;
		if (dict != null && dict.ContainsKey("id")) {
			user._id = (string)dict["id"];
		}
		if (dict != null && dict.ContainsKey("nickname")) {
			user._nickname = (string)dict["nickname"];
		}
		return user;
	}
}
}
