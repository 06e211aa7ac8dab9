/*
 * Wraps the Android plugin's achievement calls for the local user. Each method registers a success
 * and a failure delegate with the shared JalsatoReceiver, gets back a key, and passes the
 * receiver's name and that key to the plugin, whose answer later runs one of the two delegates
 * with a JSON string. LoadAchievements builds Achievement objects from a JSON array, and
 * ReportProgress sends an object's id and percentCompleted. Off Android neither method does
 * anything, so its callback never runs.
 */
namespace Jalsato {
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// An achievement of this app, as the local user holds it.
/// </summary>
public class Achievement : IAchievement
{
	private string _id;
	private bool _completed;
	private double _percentCompleted;

	private Achievement() {}

	/// <summary>
	/// Loads the app's achievements; a failure gives an empty array.
	/// </summary>
	public static void LoadAchievements(Action<Achievement[]> onComplete)
	{
		GLog.d("Jalsato.Achievement#LoadAchievements");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							ArrayList list = MiniJSON.JsonDecode(json) as ArrayList;
							// Anything but a JSON array, null included, gives a zero-length
							// result, the same as the failure path.
							Achievement[] result = new Achievement[list == null ? 0 : list.Count];
							for (int i = 0; i < result.Length; i++) {
								Hashtable dict = list[i] as Hashtable;
								result[i] = new Achievement();
								// An entry that is not an object, or lacks a key, keeps the
								// default: null id, completed false; percentCompleted is not read
								// here and stays 0 until set.
								if (dict != null && dict.ContainsKey("id")) {
									result[i]._id = (string)dict["id"];
								}
								if (dict != null && dict.ContainsKey("completed")) {
									result[i]._completed = (bool)dict["completed"];
								}
							}
							if (onComplete != null) {
								onComplete(result);
							}
						},
						delegate(string json) {
							GLog.e("Jalsato.Achievement#LoadAchievements failed.");
							if (onComplete != null) {
								onComplete(new Achievement[0]);
							}
						});
					plugin.Call("loadAchievements", receiver.name, key);
				}
			}
		}
	}

	/// <summary>
	/// Reports percentCompleted for the local user; 100 or more unlocks this achievement.
	/// </summary>
	public void ReportProgress(Action<bool> callback)
	{
		GLog.d("Jalsato.Achievement#ReportProgress");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string key = receiver.AddCallback(
						delegate(string json) {
							// Completion only ever turns on: a value of 100 or more marks it, and
							// a later lower report, say 40 after 100, leaves it true.
							_completed = _completed || _percentCompleted >= 100;
							if (callback != null) {
								callback(true);
							}
						},
						delegate(string json) {
							if (callback != null) {
								callback(false);
							}
						});
					plugin.Call("reportProgress", receiver.name, key, _id, _percentCompleted);
				}
			}
		}
	}

	public string id { get { return _id; } }

	public bool completed { get { return _completed; } }

	public double percentCompleted { get { return _percentCompleted; } set { _percentCompleted = value; } }
}
}
