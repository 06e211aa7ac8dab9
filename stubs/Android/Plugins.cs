/*
 * Stand-in of the SDK's Java plug-ins, each a singleton reached by getInstance(), each method as
 * the SDK's C# calls it. Results are computed from JalsatoServer's data and from the calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static net.jalsato.asdk.unity.JalsatoServer;

namespace net.jalsato.asdk.unity
{
	public class AuthorizerPlugin
	{
		static readonly AuthorizerPlugin s_Instance = new AuthorizerPlugin();
		public static AuthorizerPlugin getInstance() { return s_Instance; }

		/// <summary>Signs the local user in and answers with that user.</summary>
		public void login(string receiver, string key)
		{
			s_Authorized = true;
			Succeed(receiver, key, UserJson(LocalUser));
		}

		public bool isAuthorized() { return s_Authorized; }
	}

	public class UserPlugin
	{
		static readonly UserPlugin s_Instance = new UserPlugin();
		public static UserPlugin getInstance() { return s_Instance; }

		public void loadUser(string receiver, string key, string userId)
		{
			UserData user = FindUser(userId);
			if (user == null) Fail(receiver, key, "Unknown user: " + userId);
			else Succeed(receiver, key, UserJson(user));
		}

		public void loadFriends(string receiver, string key, string userId)
		{
			UserData user = FindUser(userId);
			if (user == null) Fail(receiver, key, "Unknown user: " + userId);
			else Succeed(receiver, key, user.friends.Select(FindUser).Where(u => u != null).Select(UserJson));
		}
	}

	public class AchievementPlugin
	{
		static readonly AchievementPlugin s_Instance = new AchievementPlugin();
		public static AchievementPlugin getInstance() { return s_Instance; }

		/// <summary>The achievements with whether the local user holds each.</summary>
		public void loadAchievements(string receiver, string key)
		{
			if (!SignedIn(receiver, key)) return;
			Succeed(receiver, key, Data.achievements.Select(a => new { id = a.id, completed = a.unlockedBy.Contains(Data.localUser) }));
		}

		public void loadAchievementDescriptions(string receiver, string key)
		{
			Succeed(receiver, key, Data.achievements.Select(a => new { id = a.id, title = a.title }));
		}

		/// <summary>At 100 percent or more the local user holds the achievement.</summary>
		public void reportProgress(string receiver, string key, string achievementId, double percent)
		{
			if (!SignedIn(receiver, key)) return;
			AchievementData achievement = Data.achievements.FirstOrDefault(a => a.id == achievementId);
			if (achievement == null)
			{
				Fail(receiver, key, "Unknown achievement: " + achievementId);
				return;
			}
			if (percent >= 100 && !achievement.unlockedBy.Contains(Data.localUser)) achievement.unlockedBy.Add(Data.localUser);
			Succeed(receiver, key, achievementId);
		}
	}

	public class LeaderboardPlugin
	{
		static readonly LeaderboardPlugin s_Instance = new LeaderboardPlugin();
		internal static readonly HashSet<string> s_Icons = new HashSet<string>();
		public static LeaderboardPlugin getInstance() { return s_Instance; }

		/// <summary>Keeps the local user's best score on the board; a new board id makes the board.</summary>
		public void createScore(string receiver, string key, string leaderboardId, long value)
		{
			if (!SignedIn(receiver, key)) return;
			BoardData board = Board(leaderboardId);
			if (board == null)
			{
				board = new BoardData { id = leaderboardId, title = leaderboardId };
				Data.leaderboards.Add(board);
			}
			ScoreData mine = board.scores.FirstOrDefault(s => s.userId == Data.localUser);
			if (mine == null) board.scores.Add(new ScoreData { userId = Data.localUser, value = value });
			else if (Better(board, value, mine.value))
			{
				mine.value = value;
				mine.date = DateTime.UtcNow;
			}
			Succeed(receiver, key, true);
		}

		public void loadLeaderboards(string receiver, string key, int startIndex, int count)
		{
			if (startIndex < 1 || count < 1)
			{
				Fail(receiver, key, "Invalid range.");
				return;
			}
			Succeed(receiver, key, Page(Data.leaderboards, startIndex, count).Select(b => new
			{
				id = b.id, title = b.title, format = b.format, formatDecimal = b.formatDecimal,
				formatSuffix = b.formatSuffix, sortOrder = b.sortOrder, isSecret = b.isSecret,
			}));
		}

		/// <summary>Scope 1 is the local user and friends, else everyone; period 0 today, 1 this week, else all time.</summary>
		public void loadScores(string receiver, string key, string leaderboardId, int scope, int period, int start, int count)
		{
			BoardData board = Board(leaderboardId);
			if (board == null) Fail(receiver, key, "Unknown leaderboard: " + leaderboardId);
			else if (start < 1 || count < 1) Fail(receiver, key, "Invalid range.");
			else Succeed(receiver, key, Page(Ranked(board, scope, period), start, count));
		}

		public void loadMyScores(string receiver, string key, string leaderboardId, int period)
		{
			if (!SignedIn(receiver, key)) return;
			BoardData board = Board(leaderboardId);
			if (board == null) Fail(receiver, key, "Unknown leaderboard: " + leaderboardId);
			else Succeed(receiver, key, Ranked(board, 2, period).Where(s => s.userId == Data.localUser));
		}

		public void deleteScore(string receiver, string key, string leaderboardId)
		{
			if (!SignedIn(receiver, key)) return;
			BoardData board = Board(leaderboardId);
			if (board == null || board.scores.RemoveAll(s => s.userId == Data.localUser) == 0) Fail(receiver, key, "No score to delete.");
			else Succeed(receiver, key, true);
		}

		/// <summary>Answers with the id of the board's icon, for getIcon.</summary>
		public void loadIcon(string receiver, string key, string leaderboardId)
		{
			if (Board(leaderboardId) == null)
			{
				Fail(receiver, key, "Unknown leaderboard: " + leaderboardId);
				return;
			}
			string iconId = "icon-" + leaderboardId;
			s_Icons.Add(iconId);
			Succeed(receiver, key, iconId);
		}

		/// <summary>PNG bytes of a blank icon, or null for an id that loadIcon did not give.</summary>
		public byte[] getIcon(string iconId)
		{
			return s_Icons.Contains(iconId) ? new Texture2D(64, 64).EncodeToPNG() : null;
		}

		static BoardData Board(string id) { return Data.leaderboards.FirstOrDefault(b => b.id == id); }

		static bool Better(BoardData board, long a, long b) { return board.sortOrder == 1 ? a < b : a > b; }

		class RankedScore
		{
			public string leaderboardID;
			public long value;
			public string formattedvalue;
			public string userId;
			public int rank;
		}

		static List<RankedScore> Ranked(BoardData board, int scope, int period)
		{
			DateTime now = DateTime.UtcNow;
			DateTime since = period == 0 ? now.Date : period == 1 ? now.AddDays(-7) : DateTime.MinValue;
			List<string> friends = LocalUser.friends.Concat(new[] { Data.localUser }).ToList();
			List<ScoreData> scores = board.scores
				.Where(s => s.date >= since && (scope != 1 || friends.Contains(s.userId)))
				.OrderBy(s => board.sortOrder == 1 ? s.value : -s.value).ToList();
			return scores.Select(s => new RankedScore
			{
				leaderboardID = board.id,
				value = s.value,
				formattedvalue = Format(board, s.value),
				userId = s.userId,
				rank = 1 + scores.Count(o => Better(board, o.value, s.value)),
			}).ToList();
		}

		/// <summary>Format 2 is a time in seconds, shown m:ss; else the value with its decimals and suffix.</summary>
		static string Format(BoardData board, long value)
		{
			if (board.format == 2) return string.Format("{0}:{1:00}", value / 60, value % 60);
			return (value / Math.Pow(10, board.formatDecimal)).ToString("F" + board.formatDecimal) + board.formatSuffix;
		}
	}

	public class FriendCodePlugin
	{
		static readonly FriendCodePlugin s_Instance = new FriendCodePlugin();
		static readonly System.Random s_Random = new System.Random();
		public static FriendCodePlugin getInstance() { return s_Instance; }

		/// <summary>A new code for the local user, replacing any earlier one.</summary>
		public void requestCode(string receiver, string key, string expireTime)
		{
			if (!SignedIn(receiver, key)) return;
			string code;
			do
			{
				code = new string(Enumerable.Range(0, 8).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[s_Random.Next(32)]).ToArray());
			} while (Data.users.Any(u => u.code == code));
			LocalUser.code = code;
			LocalUser.expireTime = expireTime;
			Succeed(receiver, key, new { code = code, expireTime = expireTime });
		}

		public void loadCode(string receiver, string key)
		{
			if (!SignedIn(receiver, key)) return;
			if (LocalUser.code == null) Fail(receiver, key, "No friend code.");
			else Succeed(receiver, key, new { code = LocalUser.code, expireTime = LocalUser.expireTime });
		}

		public void deleteCode(string receiver, string key)
		{
			if (!SignedIn(receiver, key)) return;
			if (LocalUser.code == null)
			{
				Fail(receiver, key, "No friend code.");
				return;
			}
			LocalUser.code = null;
			LocalUser.expireTime = null;
			Succeed(receiver, key, true);
		}

		/// <summary>Another user's code, not expired: that user becomes the local user's owner.</summary>
		public void verifyCode(string receiver, string key, string code)
		{
			if (!SignedIn(receiver, key)) return;
			UserData owner = Data.users.FirstOrDefault(u => u.code == code && u.id != Data.localUser);
			DateTime expiry;
			if (owner == null) Fail(receiver, key, "Unknown code.");
			else if (DateTime.TryParse(owner.expireTime, out expiry) && expiry < DateTime.Now) Fail(receiver, key, "Expired code.");
			else
			{
				LocalUser.owner = owner.id;
				Succeed(receiver, key, true);
			}
		}

		public void loadOwner(string receiver, string key)
		{
			if (!SignedIn(receiver, key)) return;
			if (LocalUser.owner == null) Fail(receiver, key, "No owner.");
			else Succeed(receiver, key, LocalUser.owner);
		}

		/// <summary>The ids of the users who entered the local user's code, from the 1-based start.</summary>
		public void loadFriends(string receiver, string key, int startIndex, int pageSize)
		{
			if (!SignedIn(receiver, key)) return;
			Succeed(receiver, key, Page(Data.users.Where(u => u.owner == Data.localUser).Select(u => u.id), startIndex, pageSize));
		}
	}

	public class DashboardPlugin
	{
		static readonly DashboardPlugin s_Instance = new DashboardPlugin();
		static readonly string[] s_Screens = { "Top", "Ranking List", "Ranking Details", "Achievements", "Friends", "App Setting", "Users Invites", "Community" };
		public static DashboardPlugin getInstance() { return s_Instance; }

		/// <summary>Shows the dashboard screen, which the user then closes.</summary>
		public void launch(int mode, string json)
		{
			Debug.Log(string.Format("[Dashboard] {0} {1}", mode >= 1 && mode <= s_Screens.Length ? s_Screens[mode - 1] : "mode " + mode, json));
			Debug.Log("[Dashboard] closed");
			com.unity3d.player.UnityPlayer.UnitySendMessage("JalsatoReceiver", "OnDashboardClosed", string.Empty);
		}
	}

	public class InviteDialogPlugin
	{
		static readonly InviteDialogPlugin s_Instance = new InviteDialogPlugin();
		internal static string[] s_Open;
		public static InviteDialogPlugin getInstance() { return s_Instance; }

		public void show(string receiver, string key, string json)
		{
			Debug.Log("[InviteDialog] open " + json);
			s_Open = new[] { receiver, key };
			Send(receiver, "OnOpened", key, key);
		}

		public void dismiss()
		{
			if (s_Open == null)
			{
				Debug.Log("[InviteDialog] none open");
				return;
			}
			string[] open = s_Open;
			s_Open = null;
			Debug.Log("[InviteDialog] closed");
			Send(open[0], "OnClosed", open[1], open[1]);
		}
	}

	public class LocalNotificationPlugin
	{
		internal class Notification
		{
			public string receiver, key, title, message, barTitle, callbackParam;
			public float due;
		}

		static readonly LocalNotificationPlugin s_Instance = new LocalNotificationPlugin();
		internal static readonly Dictionary<int, Notification> s_Pending = new Dictionary<int, Notification>();
		public static LocalNotificationPlugin getInstance() { return s_Instance; }

		static LocalNotificationPlugin() { EngineLoop.FrameEnded += Deliver; }

		/// <summary>Schedules it interval seconds of engine time ahead; the same id replaces it.</summary>
		public bool set(string receiver, string key, int notifyId, string title, string message, string barTitle, int interval, string callbackParam)
		{
			s_Pending[notifyId] = new Notification
			{
				receiver = receiver, key = key, title = title, message = message, barTitle = barTitle,
				callbackParam = callbackParam, due = Time.time + interval,
			};
			return true;
		}

		/// <summary>Whether one was pending.</summary>
		public bool cancel(int notifyId) { return s_Pending.Remove(notifyId); }

		static void Deliver()
		{
			foreach (KeyValuePair<int, Notification> pair in s_Pending.Where(p => p.Value.due <= Time.time).ToList())
			{
				s_Pending.Remove(pair.Key);
				Notification n = pair.Value;
				Debug.Log(string.Format("[Notification] {0}: {1} - {2}", n.barTitle, n.title, n.message));
				Succeed(n.receiver, n.key, n.callbackParam);
			}
		}
	}

	public class WidgetPlugin
	{
		static readonly WidgetPlugin s_Instance = new WidgetPlugin();
		public static WidgetPlugin getInstance() { return s_Instance; }

		public void setImageWithResize(android.graphics.Bitmap bitmap)
		{
			Debug.Log(bitmap == null ? "[Widget] no image" : string.Format("[Widget] image {0}x{1}", bitmap.width, bitmap.height));
		}
	}
}

namespace net.jalsato.asdk.unity.ad
{
	/// <summary>Ad tracking is an ad service: each call prints what it tracks.</summary>
	public class AdsTrackingPlugin
	{
		static readonly AdsTrackingPlugin s_Instance = new AdsTrackingPlugin();
		public static AdsTrackingPlugin getInstance() { return s_Instance; }

		public void track() { Debug.Log("[AdsTracking] track"); }
		public void setupPermission(int dialogType) { Debug.Log("[AdsTracking] setupPermission " + dialogType); }
		public void repairPermission(int dialogType) { Debug.Log("[AdsTracking] repairPermission " + dialogType); }
		public void @event(string eventCode, string memberId) { Debug.Log(string.Format("[AdsTracking] event {0} {1}", eventCode, memberId)); }
		public void addCourse(string courseCode, string memberId) { Debug.Log(string.Format("[AdsTracking] addCourse {0} {1}", courseCode, memberId)); }
		public void changeCourse(string courseCode, string memberId) { Debug.Log(string.Format("[AdsTracking] changeCourse {0} {1}", courseCode, memberId)); }
		public void removeCourse(string courseCode, string memberId) { Debug.Log(string.Format("[AdsTracking] removeCourse {0} {1}", courseCode, memberId)); }
	}
}
