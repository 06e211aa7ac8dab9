/*
 * Loads the descriptions of the app's achievements from the Android plugin, through a success and
 * a failure delegate registered on the shared JalsatoReceiver under a key that the plugin gets
 * with the receiver's name. The success delegate maps a JSON array to objects holding id and
 * title. Off Android nothing is sent and onComplete never runs.
 */
namespace Jalsato {
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The description of one of this app's achievements.
/// </summary>
public class AchievementDescription : IAchievementDescription
{
	private string _id;
	private string _title;

	private AchievementDescription() {}

	/// <summary>
	/// Loads the descriptions of the app's achievements; a failure gives null.
	/// </summary>
	public static void LoadAchievementDescriptions(Action<AchievementDescription[]> onComplete)
	{
		GLog.d("Jalsato.AchievementDescription#LoadAchievementDescriptions");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							ArrayList list = MiniJSON.JsonDecode(json) as ArrayList;
							// Unlike Achievement.LoadAchievements, a non-array answer gives null
							// rather than an empty array, so callers see null both here and on
							// failure.
							AchievementDescription[] result = null;
							if (list != null) {
								result = new AchievementDescription[list.Count];
								for (int i = 0; i < list.Count; i++) {
									Hashtable dict = list[i] as Hashtable;
									result[i] = new AchievementDescription();
									// Entries that are not objects, or lack a key, leave id or
									// title null.
									if (dict != null && dict.ContainsKey("id")) {
										result[i]._id = (string)dict["id"];
									}
									if (dict != null && dict.ContainsKey("title")) {
										result[i]._title = (string)dict["title"];
									}
								}
							}
							if (onComplete != null) {
								onComplete(result);
							}
						},
						delegate(string json) {
							if (onComplete != null) {
								onComplete(null);
							}
						});
					plugin.Call("loadAchievementDescriptions", receiver.name, key);
				}
			}
		}
	}

	public string id { get { return _id; } }

	public string title { get { return _title; } }
}
}
