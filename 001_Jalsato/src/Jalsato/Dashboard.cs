namespace Jalsato {
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This class shows the platform UI for Jalsato Platform.
/// </summary>
public class Dashboard
{
	public const string KeyAppId = "app_id";
	public const string KeyUserId = "user_id";
	public const string KeyLeaderboardId = "leaderboard_id";
	public const string KeyMode = "KeyMode";
	public const string KeyCommunityId = "community_id";
	public const string KeyCommunityThreadId = "community_thread_id";

	public const string ModeTop = "1";
	public const string ModeRankingList = "2";
	public const string ModeRankingDetails = "3";
	public const string ModeAchievementList = "4";
	public const string ModeUsersList = "5";
	public const string ModeAppSetting = "6";
	public const string ModeUsersInvites = "7";
	public const string ModeCommunity = "8";

	/// <summary>
	/// Launch the specified parameters.
	///
	/// mode
	/// 1 : Dashboard Top
	/// 2 : Ranking List 
	/// 3 : Ranking Details
	/// 4 : Achievements
	/// 5 : Friends[Users List]
	/// 6 : App Setting
	/// 7 : Users Invites
	/// 8 : Community
	/// Parameter
	/// "leaderboard_id"    : Board ID. Ranking List (2) and Ranking Details (3)
	/// "app_id"            : App ID.
	/// "user_id"           : User ID related when mode is Ranking List (2) and Ranking Detail (3)
	/// </summary>
	/// <param name="parameters">Parameters.</param>
	public static void Launch(Hashtable parameters)
	{
		GLog.d("Jalsato.Dashboard#Launch");

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.DashboardPlugin")) {
				using (AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
					int mode = 1; // Dashboard Top.
					if (parameters != null && parameters.ContainsKey(KeyMode))
					{
						string modeStr = parameters[KeyMode] as string;
						if (modeStr != null)
						{
							mode = Convert.ToInt32(modeStr);
						}
						parameters = (Hashtable)parameters.Clone();
						parameters.Remove(KeyMode);
					}
					if (parameters == null) {
						parameters = new Hashtable();
					}
					string jsonParameter = MiniJSON.JsonEncode(parameters);
					plugin.Call("launch", mode, jsonParameter);
				}
			}
		}
	}

	/// <summary>
	/// Sets the callback. It will call when Dashbord is closed.
	/// </summary>
	/// <param name="onClosed">The Action. It will call when Dashbord is closed.</param>
	public static void SetCallback(Action onClosed)
	{
		GLog.d("Jalsato.Dashboard#SetCallback");

		if (Application.platform == RuntimePlatform.Android) {
			JalsatoReceiver receiver = JalsatoReceiver.Receiver;
			receiver.SetDashboardCallback(onClosed);
		}
	}
}
}
