/*
 * Stand-in of the platform's SDK and server on the Java side, in memory. The data starts from
 * the JSON file that the environment variable JALSATO_DATA names, else a local user alone, and
 * changes with the calls. Answers go at once to the receiver object by name as OnSuccess or
 * OnFailure with {"guid": key, "message": <JSON text>}.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.unity3d.player;
using Newtonsoft.Json;

namespace net.jalsato.asdk.unity
{
	public class PlatformData
	{
		public string localUser = "1";
		public List<UserData> users = new List<UserData>();
		public List<BoardData> leaderboards = new List<BoardData>();
		public List<AchievementData> achievements = new List<AchievementData>();
	}

	public class UserData
	{
		public string id;
		public string nickname;
		public List<string> friends = new List<string>();
		/// <summary>The user whose friend code this user entered.</summary>
		public string owner;
		public string code;
		public string expireTime;
	}

	public class BoardData
	{
		public string id;
		public string title;
		public int format;
		public int formatDecimal;
		public string formatSuffix = string.Empty;
		/// <summary>0: the highest value ranks first; 1: the lowest.</summary>
		public int sortOrder;
		public bool isSecret;
		public List<ScoreData> scores = new List<ScoreData>();
	}

	public class ScoreData
	{
		public string userId;
		public long value;
		public DateTime date = DateTime.UtcNow;
	}

	public class AchievementData
	{
		public string id;
		public string title;
		public List<string> unlockedBy = new List<string>();
	}

	public static class JalsatoServer
	{
		public const string DataVariable = "JALSATO_DATA";

		static PlatformData s_Data;
		internal static bool s_Authorized;

		static JalsatoServer() { Reset(); }

		public static PlatformData Data { get { return s_Data; } }

		/// <summary>Starts again from the data file, signed out, with nothing pending.</summary>
		public static void Reset()
		{
			string path = Environment.GetEnvironmentVariable(DataVariable);
			s_Data = string.IsNullOrEmpty(path) ? new PlatformData() : JsonConvert.DeserializeObject<PlatformData>(File.ReadAllText(path));
			if (FindUser(s_Data.localUser) == null) s_Data.users.Add(new UserData { id = s_Data.localUser, nickname = "Player" });
			s_Authorized = false;
			LeaderboardPlugin.s_Icons.Clear();
			LocalNotificationPlugin.s_Pending.Clear();
			InviteDialogPlugin.s_Open = null;
		}

		internal static UserData LocalUser { get { return FindUser(Data.localUser); } }

		internal static UserData FindUser(string id) { return s_Data.users.FirstOrDefault(u => u.id == id); }

		internal static object UserJson(UserData user) { return new { id = user.id, nickname = user.nickname }; }

		internal static List<T> Page<T>(IEnumerable<T> items, int start, int count) { return items.Skip(start - 1).Take(count).ToList(); }

		internal static void Succeed(string receiver, string key, object message) { Send(receiver, "OnSuccess", key, message); }

		internal static void Fail(string receiver, string key, string error) { Send(receiver, "OnFailure", key, error); }

		/// <summary>Fails the call unless the local user has signed in.</summary>
		internal static bool SignedIn(string receiver, string key)
		{
			if (!s_Authorized) Fail(receiver, key, "Not signed in.");
			return s_Authorized;
		}

		internal static void Send(string receiver, string methodName, string key, object message)
		{
			UnityPlayer.UnitySendMessage(receiver, methodName, JsonConvert.SerializeObject(new { guid = key, message = JsonConvert.SerializeObject(message) }));
		}
	}
}
