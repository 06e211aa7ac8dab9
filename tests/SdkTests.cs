/*
 * Runs each public SDK operation end to end and checks the result the game sees. Expected values
 * assume a known starting state: four users with user 1 as the local player, boards named high and
 * time, and existing friend codes and achievements. The helpers Login, Scores and Report turn the
 * callback style into return values, which works only because results arrive before each call
 * returns. Order matters inside a test: sign-in comes before score reports and friend-code work,
 * and reports change what later loads see.
 */
using System;
using System.Collections;
using System.Linq;
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>Each SDK job through its public call, answered by the Java-side stand-in.</summary>
public class SdkTests : EngineTest
{
	/// <summary>
	/// The success action must run before Authorizer.Login returns, otherwise this helper gives
	/// null.
	/// </summary>
	static User Login()
	{
		User user = null;
		Authorizer.Login(u => user = u, e => { });
		return user;
	}

	/// <summary>
	/// start is 1-based, matching the argument checks, and the defaults ask for the first ten
	/// entries.
	/// </summary>
	static IScore[] Scores(string board, UserScope scope, TimeScope period, int start = 1, int count = 10)
	{
		IScore[] scores = null;
		Leaderboard.LoadScores(board, scope, period, start, count, s => scores = s);
		return scores;
	}

	static bool Report(string board, long value)
	{
		bool ok = false;
		// Gives false when the result callback reports the score as not accepted, for example
		// before sign-in.
		new Score(board, value).ReportScore(r => ok = r);
		return ok;
	}

	[Fact]
	public void LoginSignsInTheLocalUser()
	{
		// The state starts signed out, so IsAuthorized is false before the first login.
		Assert.False(Authorizer.IsAuthorized());
		User user = Login();
		Assert.Equal("1", user.id);
		Assert.Equal("Player", user.userName);
		Assert.True(Authorizer.IsAuthorized());
		// One User object is shared by Platform, the SocialPlatform instance and Social.Active,
		// which now points at SocialPlatform.
		Assert.Same(user, Platform.GetLocalUser());
		Assert.Same(user, SocialPlatform.GetInstance().localUser);
		Assert.Same(SocialPlatform.GetInstance(), Social.Active);
	}

	[Fact]
	public void OffAndroidTheSdkDoesNothing()
	{
		// Off Android, login and score reporting return without calling any of their actions.
		Application.platform = RuntimePlatform.LinuxPlayer;
		bool called = false;
		Authorizer.Login(u => called = true, e => called = true);
		new Score("high", 1).ReportScore(ok => called = true);
		Assert.False(called);
		Assert.False(Authorizer.IsAuthorized());
	}

	[Fact]
	public void ScoresNeedSignInAndKeepTheBest()
	{
		Assert.False(Report("high", 700));
		Login();
		Assert.True(Report("high", 700));
		// The lower score is still accepted, but the stored best stays 700.
		Assert.True(Report("high", 600));
		IScore[] scores = Scores("high", UserScope.Global, TimeScope.AllTime);
		// With 700, user 1 ranks second of four, and ranks are 1-based and follow list order.
		Assert.Equal(new[] { "3", "1", "2", "4" }, scores.Select(s => s.userID));
		Assert.Equal(new[] { 1, 2, 3, 4 }, scores.Select(s => s.rank));
		Assert.Equal(700L, scores[1].value);
		Assert.Equal("high", scores[1].leaderboardID);
	}

	[Fact]
	public void LoadScoresByScopePeriodAndPage()
	{
		Login();
		// FriendsOnly keeps only user 2, and Today returns users 3 and 2, a subset of the all-time
		// list.
		Assert.Equal(new[] { "2" }, Scores("high", UserScope.FriendsOnly, TimeScope.AllTime).Select(s => s.userID));
		Assert.Equal(new[] { "3", "2" }, Scores("high", UserScope.Global, TimeScope.Today).Select(s => s.userID));
		// Without a report from user 1 the all-time list holds users 3, 2 and 4, so starting at 2
		// returns the last two. Starting at 5 is past the end and gives an empty array, while an
		// unknown board gives null.
		Assert.Equal(new[] { "2", "4" }, Scores("high", UserScope.Global, TimeScope.AllTime, 2, 5).Select(s => s.userID));
		Assert.Empty(Scores("high", UserScope.Global, TimeScope.AllTime, 5, 5));
		Assert.Null(Scores("nope", UserScope.Global, TimeScope.AllTime));
	}

	[Fact]
	public void AscendingBoardRanksTheLowestFirstAndFormatsTime()
	{
		Login();
		// The time board ranks the lowest value first, so 62 puts user 1 on top, and its time
		// format shows 62 seconds as 1:02.
		Report("time", 62);
		IScore[] scores = Scores("time", UserScope.Global, TimeScope.AllTime);
		Assert.Equal("1", scores[0].userID);
		Assert.Equal("1:02", scores[0].formattedValue);
		Assert.Equal(2, scores[1].rank);
	}

	[Fact]
	public void LoadLeaderboardsPages()
	{
		ILeaderboard[] page = null;
		// Boards are paged from 1: start 1 with size 1 gives the first board, start 2 gives the
		// second, and start 3 is past both and gives an empty array.
		Leaderboard.LoadLeaderboards(1, 1, b => page = b);
		Assert.Equal(new[] { "high" }, page.Select(b => b.id));
		Leaderboard.LoadLeaderboards(2, 5, b => page = b);
		Assert.Equal("Time", page.Single().title);
		Assert.Equal(Leaderboard.SortOrder.Ascending, ((Leaderboard)page[0]).sortOrder);
		Assert.Equal(Leaderboard.Format.FormatTime, ((Leaderboard)page[0]).format);
		Leaderboard.LoadLeaderboards(3, 5, b => page = b);
		Assert.Empty(page);
	}

	[Fact]
	public void LeaderboardLoadsScoresIconAndDeletesItsScore()
	{
		Login();
		Report("high", 950);
		ILeaderboard[] boards = null;
		Leaderboard.LoadLeaderboards(1, 1, b => boards = b);
		Leaderboard board = (Leaderboard)boards[0];
		bool loaded = false;
		// The instance load fills scores and localUserScore and clears loading before the
		// callback, and 950 beats every other score, so the local rank is 1.
		board.LoadScores(ok => loaded = ok);
		Assert.True(loaded);
		Assert.False(board.loading);
		Assert.Equal(4, board.scores.Length);
		Assert.Equal(1, board.localUserScore.rank);

		IScore mine = null;
		Leaderboard.LoadMyScore("high", TimeScope.AllTime, s => mine = s);
		Assert.Equal(950L, mine.value);

		bool icon = false;
		board.LoadIcon(ok => icon = ok);
		Assert.True(icon);
		Assert.Equal(64, board.image.width);

		bool deleted = false;
		board.DeleteScore(ok => deleted = ok);
		Assert.True(deleted);
		// The first delete removed the score, so this one fails and LoadMyScore then gives null.
		board.DeleteScore(ok => deleted = ok);
		Assert.False(deleted);
		Leaderboard.LoadMyScore("high", TimeScope.AllTime, s => mine = s);
		Assert.Null(mine);
	}

	[Fact]
	public void FriendCodesJoinOwnersAndFriends()
	{
		Login();
		string error = null;
		// Before any code is requested, loading one fails with a message.
		FriendCode.LoadCode(c => { }, e => error = e);
		Assert.Equal("No friend code.", error);
		FriendCode code = null;
		FriendCode.RequestCode("2030-01-01T00:00:00", c => code = c, e => { });
		// A requested code has eight characters and keeps the expiry text exactly as given.
		Assert.Equal(8, code.code.Length);
		FriendCode loaded = null;
		FriendCode.LoadCode(c => loaded = c, e => { });
		Assert.Equal(code.code, loaded.code);
		Assert.Equal("2030-01-01T00:00:00", loaded.expireTime);

		FriendCode.LoadOwner(o => { }, e => error = e);
		Assert.Equal("No owner.", error);
		bool verified = false;
		// Verifying another user's valid code makes that user the owner returned by LoadOwner,
		// while an expired code and the local user's own code each fail with their own message.
		FriendCode.VerifyCode("AIKO0002", ok => verified = ok, e => { });
		Assert.True(verified);
		string owner = null;
		FriendCode.LoadOwner(o => owner = o, e => { });
		Assert.Equal("2", owner);
		FriendCode.VerifyCode("BEN00003", ok => { }, e => error = e);
		Assert.Equal("Expired code.", error);
		FriendCode.VerifyCode(code.code, ok => { }, e => error = e);
		Assert.Equal("Unknown code.", error);

		string[] friends = null;
		// Start 2 with page size 1 returns only the second friend.
		FriendCode.LoadFriends(1, 10, f => friends = f, e => { });
		Assert.Equal(new[] { "3", "4" }, friends);
		FriendCode.LoadFriends(2, 1, f => friends = f, e => { });
		Assert.Equal(new[] { "4" }, friends);

		bool deleted = false;
		FriendCode.DeleteCode(ok => deleted = ok, e => { });
		Assert.True(deleted);
		// No code remains after the first delete, so this one fails with the same message as
		// before any request.
		FriendCode.DeleteCode(ok => { }, e => error = e);
		Assert.Equal("No friend code.", error);
	}

	[Fact]
	public void DashboardLaunchesWithItsModeAndReportsClosing()
	{
		bool closed = false;
		// The callback fires when the dashboard closes, which happens before Launch returns.
		Dashboard.SetCallback(() => closed = true);
		// The mode picks the logged title and the remaining keys are printed as JSON, while null
		// parameters log the Top mode with an empty object.
		Dashboard.Launch(new Hashtable { { Dashboard.KeyMode, Dashboard.ModeRankingList }, { Dashboard.KeyLeaderboardId, "high" } });
		Assert.Contains("[Dashboard] Ranking List {\"leaderboard_id\":\"high\"}", Output.ToString());
		Assert.True(closed);
		Dashboard.Launch(null);
		Assert.Contains("[Dashboard] Top {}", Output.ToString());
	}

	[Fact]
	public void InviteDialogOpensAndDismisses()
	{
		InviteDialog dialog = new InviteDialog();
		dialog.parameters = new Hashtable { { InviteDialog.KeyBody, "Play with me" } };
		string opened = null, closed = null;
		// The open action receives a key for the dialog and Dismiss passes the same key to the
		// close action, and a second Dismiss finds nothing open and only logs.
		dialog.Show(k => opened = k, k => closed = k);
		Assert.NotNull(opened);
		Assert.Contains("[InviteDialog] open {\"body\":\"Play with me\"}", Output.ToString());
		dialog.Dismiss();
		Assert.Equal(opened, closed);
		dialog.Dismiss();
		Assert.Contains("[InviteDialog] none open", Output.ToString());
	}

	[Fact]
	public void LocalNotificationIsDeliveredWhenDueUnlessCancelled()
	{
		// EngineLoop.Run advances time by the given seconds, so the 2-second interval is not
		// reached after 1.5 and is passed after another 0.6.
		EngineLoop.Begin();
		string notified = null;
		Hashtable parameters = new Hashtable
		{
			{ LocalNotification.KeyNotifyId, 1 }, { LocalNotification.KeyTitle, "Dice" }, { LocalNotification.KeyMessage, "Come back" },
			{ LocalNotification.KeyBarTitle, "Game" }, { LocalNotification.KeyInterval, 2 }, { LocalNotification.KeyCallbackParam, "level-3" },
		};
		Assert.True(LocalNotification.Set(parameters, p => notified = p));
		EngineLoop.Run(1.5f);
		Assert.Null(notified);
		EngineLoop.Run(0.6f);
		Assert.Equal("level-3", notified);
		Assert.Contains("[Notification] Game: Dice - Come back", Output.ToString());
		// A delivered notification is gone, so cancelling it gives false, whereas a pending one
		// cancels with true and never fires.
		Assert.False(LocalNotification.Cancel(1));

		notified = null;
		LocalNotification.Set(parameters, p => notified = p);
		Assert.True(LocalNotification.Cancel(1));
		EngineLoop.Run(3);
		Assert.Null(notified);
	}

	[Fact]
	public void AdsTrackingForwardsEachCall()
	{
		// Besides the iOS-only message, each call is logged with its arguments, and dialog types
		// print as numbers, CheckBox as 1 and Button as 0.
		AdsTracking.SetConfig(AdsTracking.IOSDeviceId.All, true);
		AdsTracking.Track("app", "access");
		AdsTracking.SetupPermission(AdsTracking.DialogType.CheckBox);
		AdsTracking.RepairPermission(AdsTracking.DialogType.Button);
		AdsTracking.Event("access", "launch", "m1");
		AdsTracking.AddCourse("access", "gold", "m1");
		AdsTracking.ChangeCourse("access", "silver", "m1");
		AdsTracking.RemoveCourse("access", "silver", "m1");
		string output = Output.ToString();
		Assert.Contains("This API is only available on iOS.", output);
		foreach (string line in new[] { "track", "setupPermission 1", "repairPermission 0", "event launch m1", "addCourse gold m1", "changeCourse silver m1", "removeCourse silver m1" })
		{
			Assert.Contains("[AdsTracking] " + line, output);
		}
	}

	[Fact]
	public void SocialPlatformUsersAndFriends()
	{
		SocialPlatform social = SocialPlatform.GetInstance();
		User local = null;
		// Authenticate signs in like Login, and LoadUser reports unknown ids through the error
		// action with the id in the text.
		social.Authenticate(u => local = u, e => { });
		User other = null;
		social.LoadUser("2", u => other = u, e => { });
		Assert.Equal("Aiko", other.userName);
		string error = null;
		social.LoadUser("9", u => { }, e => error = e);
		Assert.Equal("Unknown user: 9", error);
		bool loaded = false;
		// Loading friends for the local user fills its friends list with one user, and a null user
		// fails.
		Social.Active.LoadFriends(Social.Active.localUser, ok => loaded = ok);
		Assert.True(loaded);
		Assert.Equal("Aiko", local.friends.Single().userName);
		Social.Active.LoadFriends(null, ok => loaded = ok);
		Assert.False(loaded);
	}

	[Fact]
	public void SocialPlatformAchievements()
	{
		ISocialPlatform social = SocialPlatform.GetInstance();
		// Before sign-in the achievement list is empty.
		social.LoadAchievements(a => Assert.Empty(a));
		Login();
		bool reported = false;
		// Progress 100 on a known id completes it, an unknown id fails, and 50 on another id is
		// accepted but leaves it incomplete.
		social.ReportProgress("first", 100, ok => reported = ok);
		Assert.True(reported);
		social.ReportProgress("none", 100, ok => reported = ok);
		Assert.False(reported);
		social.ReportProgress("all", 50, ok => reported = ok);
		Assert.True(reported);
		IAchievement[] achievements = null;
		social.LoadAchievements(a => achievements = a);
		Assert.Equal(new[] { true, false }, achievements.Cast<Achievement>().Select(a => a.completed));
		IAchievementDescription[] descriptions = null;
		social.LoadAchievementDescriptions(d => descriptions = d);
		Assert.Equal(new[] { "First pair", "All cleared" }, descriptions.Select(d => d.title));
	}

	[Fact]
	public void SocialPlatformScoresAndScreens()
	{
		ISocialPlatform social = SocialPlatform.GetInstance();
		Login();
		bool reported = false;
		social.ReportScore(800, "high", ok => reported = ok);
		Assert.True(reported);
		IScore[] scores = null;
		social.LoadScores("high", s => scores = s);
		Assert.Equal(2, scores.Single(s => s.userID == "1").rank);
		ILeaderboard[] boards = null;
		Leaderboard.LoadLeaderboards(1, 1, b => boards = b);
		bool loaded = false;
		social.LoadScores(boards[0], ok => loaded = ok);
		// After loading through an ILeaderboard, GetLoading is false, and a null board fails while
		// GetLoading of null is false.
		Assert.True(loaded && !social.GetLoading(boards[0]));
		social.LoadScores((ILeaderboard)null, ok => loaded = ok);
		Assert.False(loaded || social.GetLoading(null));
		// These open the dashboard in Achievements and Ranking List modes with no extra
		// parameters.
		social.ShowAchievementsUI();
		social.ShowLeaderboardUI();
		Assert.Contains("[Dashboard] Achievements {}", Output.ToString());
		Assert.Contains("[Dashboard] Ranking List {}", Output.ToString());
	}

	[Fact]
	public void CaptureReachesTheWidgetAsABitmapOfTheScreen()
	{
		Screen.width = 320;
		Screen.height = 480;
		// An empty message is enough, and the widget receives an image sized from Screen's width
		// and height.
		JalsatoReceiver.Receiver.OnCapture(string.Empty);
		Assert.Contains("[Widget] image 320x480", Output.ToString());
	}
}
