/*
 * Drives the JalsatoReceiver singleton with JSON messages built by Message, checking which
 * registered callbacks fire and which lines reach the Output log. Operation callbacks are expected
 * to be removed after their first success, failure or cancel. Task-event callbacks stay
 * registered, and dialog callbacks stay until a close. Later tests check MiniJSON's round trip and
 * its null result on bad text, Score.DeserializeList's handling of each item, and the argument
 * checks in FriendCode and Leaderboard that answer before any platform call.
 */
using System;
using System.Collections;
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>JalsatoReceiver's routing, MiniJSON, Score.DeserializeList and the SDK's argument checks.</summary>
public class ReceiverTests : EngineTest
{
	/// <summary>
	/// Builds the envelope the receiver's handlers parse: the guid selects the registered entry,
	/// and the message text is passed to its callback.
	/// </summary>
	static string Message(string guid, string message)
	{
		return MiniJSON.JsonEncode(new Hashtable { { "guid", guid }, { "message", message } });
	}

	[Fact]
	public void OperationCallbackFiresOnceThenIsConsumed()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		string got = null;
		int failures = 0;
		// AddCallback returns the guid under which both actions are stored, and the test sends it
		// back inside each message.
		string id = receiver.AddCallback(m => got = m, m => failures++);
		receiver.OnSuccess(Message(id, "done"));
		Assert.Equal("done", got);
		got = null;
		// The first success removed the entry, so this success and the failure only log the
		// missing guid and call neither action.
		receiver.OnSuccess(Message(id, "again"));
		receiver.OnFailure(Message(id, "again"));
		Assert.Null(got);
		Assert.Equal(0, failures);
		Assert.Contains("_receiveTable does not have guid=" + id, Output.ToString());
	}

	[Fact]
	public void FailureWithoutItsActionStillConsumesTheEntry()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		string got = null;
		string id = receiver.AddCallback(m => got = m);
		// The entry is registered with only a success action, yet the failure still removes it, so
		// the later success finds nothing and got stays null.
		receiver.OnFailure(Message(id, "bad"));
		receiver.OnSuccess(Message(id, "late"));
		Assert.Null(got);
	}

	[Fact]
	public void UnknownOrMalformedMessagesCallNothing()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		int calls = 0;
		string id = receiver.AddCallback(m => calls++, m => calls++, m => calls++);
		receiver.OnSuccess(Message("no-such-id", "x"));
		receiver.OnSuccess("not json");
		// The guid is written without quotes, and like the malformed text above this reaches no
		// action.
		receiver.OnCancel("{\"guid\":" + id + ",\"message\":\"x\"}");
		// A message with no message key logs "message is none." and leaves the entry registered,
		// since the cancel below still reaches it.
		receiver.OnSuccess("{\"guid\":\"" + id + "\"}");
		Assert.Equal(0, calls);
		Assert.Contains("JsonDecode error", Output.ToString());
		Assert.Contains("message is none.", Output.ToString());
		// Only this well-formed cancel for the real guid runs the third action, which raises calls
		// to 1.
		receiver.OnCancel(Message(id, "x"));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void TaskEventCallbacksStay()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		int calls = 0;
		string id = receiver.AddTaskEventCallback(() => calls++);
		// Task-event delivery returns whether the guid was known, and the entry survives each
		// call, so two deliveries give two calls.
		Assert.True(receiver.OnReceivedTaskEvent(Message(id, "")));
		Assert.True(receiver.OnReceivedTaskEvent(Message(id, "")));
		Assert.False(receiver.OnReceivedTaskEvent(Message("no-such-id", "")));
		Assert.Equal(2, calls);
	}

	[Fact]
	public void DialogCallbacksStayUntilClosed()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		int opened = 0, closed = 0;
		string id = receiver.AddDialogCallback(m => opened++, m => closed++);
		// Opening leaves a dialog entry in place and closing removes it, so the third open finds
		// nothing and logs a failure.
		receiver.OnOpened(Message(id, "\"a\""));
		receiver.OnOpened(Message(id, "\"a\""));
		receiver.OnClosed(Message(id, "\"a\""));
		receiver.OnOpened(Message(id, "\"a\""));
		Assert.Equal(2, opened);
		Assert.Equal(1, closed);
		Assert.Contains("OnOpened failed", Output.ToString());
		// A null open action is accepted, and the first close runs and removes the entry, so the
		// second close logs a failure and closed ends at 2.
		id = receiver.AddDialogCallback(null, m => closed++);
		receiver.OnOpened(Message(id, "\"a\""));
		receiver.OnClosed(Message(id, "\"a\""));
		receiver.OnClosed(Message(id, "\"a\""));
		Assert.Equal(2, closed);
		Assert.Contains("OnClosed failed", Output.ToString());
	}

	[Fact]
	public void PushPayloadsMustBeJsonStrings()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		string registered = null, message = null;
		receiver.SetPushCallback(m => registered = m, m => message = m, null);
		receiver.OnRegistered("\"reg-1\"");
		// Push handlers decode their argument as JSON and expect a string, so an object payload is
		// logged as a failure instead of reaching the message action.
		receiver.OnMessage("{\"text\":\"hi\"}");
		receiver.OnError("\"oops\"");
		Assert.Equal("reg-1", registered);
		// The registration id is also kept on the receiver, already unquoted.
		Assert.Equal("reg-1", receiver.registrationId);
		Assert.Null(message);
		Assert.Contains("OnMessage failed.", Output.ToString());
		Assert.Contains("OnError failed.", Output.ToString());
	}

	[Fact]
	public void BadgeCountIsParsedEvenWithoutCallback()
	{
		JalsatoReceiver receiver = JalsatoReceiver.Receiver;
		receiver.SetBadgeCountCallback(null);
		// The text is parsed before the callback is checked, so non-numeric input throws
		// FormatException even when no callback is set.
		Assert.Throws<FormatException>(() => receiver.OnBadgeCountUpdated("many"));
		int count = -1;
		receiver.SetBadgeCountCallback(c => count = c);
		receiver.OnBadgeCountUpdated("7");
		Assert.Equal(7, count);
	}

	[Fact]
	public void MiniJsonRoundTripsItsTypes()
	{
		// Numbers go in as doubles because decoding yields doubles, as the 3.0 result below shows.
		Hashtable table = new Hashtable { { "n", 1.5 }, { "s", "x" }, { "b", true }, { "z", null }, { "a", new ArrayList { 2.0, "y" } } };
		Hashtable back = (Hashtable)MiniJSON.JsonDecode(MiniJSON.JsonEncode(table));
		Assert.Equal(1.5, back["n"]);
		Assert.Equal("x", back["s"]);
		Assert.Equal(true, back["b"]);
		Assert.True(back.ContainsKey("z") && back["z"] == null);
		Assert.Equal(new ArrayList { 2.0, "y" }, (ArrayList)back["a"]);
		Assert.Equal(3.0, MiniJSON.JsonDecode("3"));
		// Quoted text that looks like a date comes back as a plain string.
		Assert.Equal("2024-01-01", MiniJSON.JsonDecode("\"2024-01-01\""));
	}

	/// <summary>
	/// Empty text, an unfinished object, content after a complete value and a bare word all decode
	/// to null rather than throwing.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("{\"a\":")]
	[InlineData("[1] 2")]
	[InlineData("hello")]
	public void MiniJsonGivesNullForText(string text)
	{
		Assert.Null(MiniJSON.JsonDecode(text));
	}

	[Fact]
	public void ScoreDeserializeListReadsFieldsAndMarksBadItems()
	{
		// The trailing 5 is not an object, so its slot is null while the array keeps both entries.
		Score[] scores = Score.DeserializeList("[{\"leaderboardID\":\"b\",\"value\":42,\"formattedvalue\":\"42 pts\",\"userId\":\"u\",\"rank\":3}, 5]");
		Assert.Equal(2, scores.Length);
		Assert.Equal("b", scores[0].leaderboardID);
		Assert.Equal(42L, scores[0].value);
		Assert.Equal("42 pts", scores[0].formattedValue);
		Assert.Equal("u", scores[0].userID);
		Assert.Equal(3, scores[0].rank);
		Assert.Null(scores[1]);
		// A top-level object instead of an array gives null for the whole list.
		Assert.Null(Score.DeserializeList("{}"));
	}

	[Fact]
	public void ArgumentChecksRefuseNonPositiveRanges()
	{
		string error = null;
		// Indexes are 1-based, and a start or page size of 0 reports its message through the error
		// action.
		FriendCode.LoadFriends(0, 10, ids => { }, e => error = e);
		Assert.Equal("Invalid argument: startIndex must be larger than 0", error);
		FriendCode.LoadFriends(1, 0, ids => { }, e => error = e);
		Assert.Equal("Invalid argument: pageSize must be larger than 0", error);

		bool called = false;
		ILeaderboard[] boards = new ILeaderboard[0];
		// LoadLeaderboards has no error action, so a bad range calls the success action with null,
		// and called proves the action ran.
		Leaderboard.LoadLeaderboards(0, 1, b => { called = true; boards = b; });
		Assert.True(called && boards == null);
		boards = new ILeaderboard[0];
		Leaderboard.LoadLeaderboards(1, 0, b => boards = b);
		Assert.Null(boards);
		IScore[] scores = new IScore[0];
		Leaderboard.LoadScores("high", UserScope.Global, TimeScope.AllTime, 0, 1, s => scores = s);
		Assert.Null(scores);
		scores = new IScore[0];
		Leaderboard.LoadScores("high", UserScope.Global, TimeScope.AllTime, 1, 0, s => scores = s);
		Assert.Null(scores);
		// This log line is absent, which shows LoadScores returned before its platform call.
		Assert.DoesNotContain("LoadScores#LoadScores", Output.ToString());
	}
}
