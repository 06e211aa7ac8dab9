/*
 * Adapts the platform's user, achievement, leaderboard and dashboard calls to Unity's
 * ISocialPlatform, so code that goes through Social reaches them. One instance is built by a
 * static field initializer, and its private constructor installs it as Social.Active, so it
 * becomes the active platform once the type is initialized, no later than the first GetInstance
 * call. Most methods hand off to static loaders on Achievement, Leaderboard and
 * AchievementDescription, then relay the asynchronous results to the caller's callback, logging a
 * warning when that callback is null. The obsolete interface overloads do nothing or return null.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
	/// <summary>
	/// Jalsato platform class.
	/// </summary>
	public class SocialPlatform : ISocialPlatform
	{
		/// <summary>
		/// Retrieving the Local players.
		/// </summary>
		/// <value>The local user.</value>
		public ILocalUser localUser {
			get {
				// Read again from Platform.GetLocalUser on every access rather than stored here.
				return Jalsato.Platform.GetLocalUser ();
			}
		}

		private SocialPlatform()
		{
			// Registering in the constructor means that creating the instance is enough to route
			// Unity's Social calls to this class.
			Social.Active = this;
		}
		
		/// <summary>
		/// Built once for the app domain; the private constructor keeps outside code from creating
		/// another instance that would take over Social.Active.
		/// </summary>
		private static SocialPlatform _socialPlatform = new SocialPlatform ();
		
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		public static SocialPlatform GetInstance(){
			return _socialPlatform;
		}
		
		/// <summary>
		/// Authenticate the specified onSuccess and onFailure.
		/// </summary>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFailure">On failure.</param>
		public void Authenticate(Action<User> onSuccess, Action<string> onFailure)
		{
			Authorizer.Login (onSuccess, onFailure);
		}
		
		/// <summary>
		/// Authenticate the specified user and callback.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="callback">Callback.</param>
		[Obsolete]
		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
		}
		
		// Obsoleted method by Unity.
		[Obsolete]
		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
		}
		
		/// <summary>
		/// Loads the user
		/// </summary>
		/// <param name="userId">The User ID of the Player.</param>
		/// <param name="onSuccess">Handler for a successful request.</param>
		/// <param name="onFailure">Handler for a failed request.</param>
		public void LoadUser(string userId, Action<User> onSuccess, Action<string> onFailure)
		{
			Jalsato.User.LoadUser (userId, onSuccess, onFailure);
		}
		
		/// <summary>
		/// Load Friends of Local Player
		/// </summary>
		/// <param name="user">Local User</param>
		/// <param name="callback">Completion Handler. First parameter is True if the Local User's friends are loaded.</param>
		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			// A direct cast: a null user stays null and reports false, while an ILocalUser of
			// another type throws InvalidCastException before any callback runs.
			User jalsatoUser = (User)user;
			if(jalsatoUser != null) {
				jalsatoUser.LoadFriends(callback);
			}
			else if(callback != null) {
				callback(false);
			}
		}
		
		/// <summary>
		/// Report achievement progress.
		/// </summary>
		/// <param name="achievementId">Achievement ID.</param>
		/// <param name="progress">Progress in percent.</param>
		/// <param name="callback">Completion handler. If this method succeeds, "success" parameter is true.</param>
		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			// Load achievement and report progress.
			Achievement.LoadAchievements(achievements => {
				// Linear scan over every loaded achievement, where the first matching id reports
				// and the return skips the failure path. For example, with id "b" and loaded ids
				// a, b, the second one reports. If nothing matches, or the list is empty, the
				// callback gets false.
				foreach(Achievement achievement in achievements)
				{
					if(achievement.id == achievementId)
					{
						achievement.percentCompleted = progress;
						achievement.ReportProgress(callback);
						return;
					}
				}

				if (callback != null) {
					callback(false);
				}
			});
		}
		
		/// <summary>
		/// Report the score that local user got.
		/// </summary>
		/// <param name="score">Score.</param>
		/// <param name="leaderboardId">Ranking ID.</param>
		/// <param name="callback">Completion handler. If this method succeeds, "success" parameter is true.</param>
		public void ReportScore(long score, string leaderboardId, Action<bool> callback)
		{
			// A fresh Score is built for each report from the leaderboard ID and value, and it
			// reports itself through its own ReportScore.
			Score gameScore = new Score {
				leaderboardID = leaderboardId,
				value = score
			};
			gameScore.ReportScore(callback);
		}
		
		/// <summary>
		/// Load scores ranking.
		/// </summary>
		/// <param name="leaderboardId">Ranking ID.</param>
		/// <param name="callback">Callback method.</param>
		public void LoadScores(string leaderboardId, Action<IScore[]> callback)
		{
			// Always asks for global scope over all time, from the first rank, 1, for up to
			// UInt16.MaxValue (65535) scores. The scores are handed to the callback exactly as delivered.
			Leaderboard.LoadScores(leaderboardId, UserScope.Global, TimeScope.AllTime, 1, UInt16.MaxValue, 
			delegate(IScore[] scores) {
				if (callback != null) {
					callback(scores);
				} else {
					Debug.LogWarning ("Callback method is null.");
				}
			});
		}
		
		/// <summary>
		/// Loads scores of leader board.
		/// </summary>
		/// <param name="leaderboard">Object of ILeaderboard which contains ranking information.</param>
		/// <param name="callback">Callback method.</param>
		public void LoadScores(ILeaderboard leaderboard, Action<bool> callback)
		{
			// For a null leaderboard the callback receives false; if the callback is also null, a
			// warning with an empty message is logged instead.
			if (leaderboard != null) {
				leaderboard.LoadScores(callback);
			} else if (callback != null) {
				callback(false);
			}
			else
			{
				Debug.LogWarning (string.Empty);
			}
		}
		
		[Obsolete]
		public IAchievement CreateAchievement()
		{
			// Returns null, so callers get no achievement object from this platform.
			return null;
		}
		
		/// <summary>
		/// Creates the leader board.
		/// </summary>
		/// <returns>The leader board.</returns>
		[Obsolete]
		public ILeaderboard CreateLeaderboard()
		{
			return null;
		}
		
		/// <summary>
		/// Loads the achievements.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			// The loaded array is passed on unchanged, or a warning is logged when no callback was
			// given.
			Achievement.LoadAchievements(achievements => {
				if (callback != null) {
					callback(achievements);
				} else {
					Debug.LogWarning ("Callback method is null.");
				}
			});
		}
		
		/// <summary>
		/// Loads the achievement descriptions
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			// Same relay pattern as LoadAchievements, applied to achievement descriptions.
			AchievementDescription.LoadAchievementDescriptions(descriptions => {
				if (callback != null) {
					callback(descriptions);
				} else {
					Debug.LogWarning ("Callback method is null.");
				}
			});
		}
		
		/// <summary>
		/// Shows the achievements UI.
		/// </summary>
		public void ShowAchievementsUI()
		{
			// Both dashboard methods build a one-entry Hashtable that differs only in its KeyMode
			// string, achievement list here and ranking list in ShowLeaderboardUI, and pass it to
			// Dashboard.Launch.
			Hashtable param = new Hashtable ();
			param.Add (Dashboard.KeyMode, Dashboard.ModeAchievementList);
			Dashboard.Launch (param);
		}
		
		/// <summary>
		/// Shows the leader board UI.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Hashtable param = new Hashtable ();
			param.Add (Dashboard.KeyMode, Dashboard.ModeRankingList);
			Dashboard.Launch (param);
		}
		
		/// <summary>
		/// Gets the specified leaderboards loading status.
		/// </summary>
		/// <returns>Whether the specified leaderboards are loading or not.</returns>
		/// <param name="leaderboard">Leaderboards.</param>
		public bool GetLoading(ILeaderboard leaderboard)
		{
			// A null leaderboard reports false rather than throwing.
			if (leaderboard != null) {
				return leaderboard.loading;
			}
			
			return false;
		}
	}
}
