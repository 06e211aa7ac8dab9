/*
 * The SDK as a game uses it, on Android: signs in, reports a score, loads the board's scores and
 * requests a friend code, printing what comes back. The answers come from the Java-side
 * stand-in (stubs/Android), whose data the environment variable JALSATO_DATA may name.
 */
using System;
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class Program
{
	const string Board = "10001468";

	public static void Main()
	{
		Application.platform = RuntimePlatform.Android;
		EngineLoop.Begin();

		Authorizer.Login(
			user => Console.WriteLine("Signed in as {0} ({1})", user.userName, user.id),
			error => Console.WriteLine("Sign-in failed: " + error));

		new Score(Board, 4200).ReportScore(ok => Console.WriteLine("Score reported: " + ok));

		Leaderboard.LoadScores(Board, UserScope.Global, TimeScope.AllTime, 1, 10, scores =>
		{
			Console.WriteLine("Scores on {0}:", Board);
			foreach (IScore score in scores ?? new IScore[0])
			{
				Console.WriteLine("  {0}. {1} {2}", score.rank, score.userID, score.formattedValue);
			}
		});

		FriendCode.RequestCode(string.Empty,
			code => Console.WriteLine("Friend code: " + code.code),
			error => Console.WriteLine("Friend code failed: " + error));
	}
}
