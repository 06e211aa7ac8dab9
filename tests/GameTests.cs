/*
 * Drives the game end to end through GameScene. Each test builds the scene with Start, clicks GUI
 * actions, taps and drags at screen coordinates, and moves simulated time with EngineLoop.Run or
 * Frame. It then checks labels, open panels, dice counts, the console text that EngineTest
 * captures in Output, and the data held by JalsatoServer. The helpers build on one another: Play
 * clicks through the menus and waits for the dice, VisiblePair turns the shape until two dice of
 * one picture are in view, and ClearShape taps such pairs until the count label says the shape is
 * done. The tests at the end skip Start and build single objects by hand to check one component
 * alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using net.jalsato.asdk.unity;
using UnityEngine;
using Xunit;
using Action = GUIController.GUIAction;

/// <summary>The game's jobs through the scene as Host makes it, and the rules they rest on.</summary>
public class GameTests : EngineTest
{
	/// <summary>
	/// The name carries a new Guid, so each test class instance gets its own folder, and settings
	/// that one test writes are not read by another.
	/// </summary>
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "dice-tests-" + Guid.NewGuid().ToString("N"));

	public override void Dispose()
	{
		base.Dispose();
		// Tests that never call Start, and don't write settings first, create no folder, hence the
		// check.
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	void Start(bool paid = false, bool debug = false)
	{
		Directory.CreateDirectory(m_Data);
		// This is set before the scene is built and started, so the Settings.xml that a test may
		// have written, and any settings the game saves, are in this test's folder.
		Application.persistentDataPath = m_Data;
		GameScene.Build(paid, debug);
		EngineLoop.Begin(typeof(GameInit));
		EngineLoop.Frame();
	}

	static void Click(Action action)
	{
		// GameScene.Click returns false when the action's button is not on screen, so a missing
		// button fails at the click rather than at some later check.
		Assert.True(GameScene.Click(action), action + " is not on screen");
	}

	static string[] Panels()
	{
		// The stub's FindObjectsOfType only returns components on active objects, so this lists
		// the panels shown at that moment; tests use Contains right after a click and compare
		// whole arrays only after running the loop.
		return UnityEngine.Object.FindObjectsOfType(typeof(MenuTween)).Select(m => m.name).ToArray();
	}

	/// <summary>
	/// Read anew on every use, so it follows the new scene after EngineLoop.Reset and a second
	/// Start.
	/// </summary>
	static GameGUI Gui { get { return GameGUI.instance; } }

	/// <summary>Starts a level and waits until its dice have all spawned.</summary>
	static void Play(Action level, Action mode = Action.None)
	{
		Click(Action.MainMenu_Play);
		// The mode menu is clicked only when a mode is given: in the free build Play leads
		// straight to the level menu, while paid builds show the mode menu first.
		if (mode != Action.None) Click(mode);
		Click(level);
		EngineLoop.Run(4);
	}

	/// <summary>
	/// Two dice of one picture that a tap reaches, turning the shape until there are: eight turns of
	/// about 47 degrees round once, then eight of about 40 degrees over the top and the bottom, so
	/// every face comes into view; null when none can be found.
	/// </summary>
	static Vector2[] VisiblePair()
	{
		for (int turn = 0; ; ++turn)
		{
			// DiceInView gives each reachable die's picture index as Key and its screen point as
			// Value; grouping by picture and keeping groups of two or more yields the first two
			// dice of the first picture that can be matched.
			Vector2[] pair = GameScene.DiceInView().GroupBy(d => d.Key).Where(g => g.Count() > 1).Select(g => g.Take(2).Select(d => d.Value).ToArray()).FirstOrDefault();
			if (pair != null) return pair;
			// The shape is checked seventeen times in all, once before any drag and once after
			// each of sixteen drags.
			if (turn == 16) return null;
			// Horizontal drags of 240 pixels turn the shape round; from the ninth look on,
			// vertical drags of 200 pixels turn it over.
			if (turn < 8) GameScene.Drag(200, 480, 440, 480);
			else GameScene.Drag(320, 300, 320, 500);
		}
	}

	static void TapPair(Vector2[] pair)
	{
		// A null pair from VisiblePair throws a NullReferenceException here, which fails the test.
		GameScene.Tap(pair[0].x, pair[0].y);
		GameScene.Tap(pair[1].x, pair[1].y);
		// This is long enough for a matched pair to leave the scene:
		// TapsSelectUnselectReselectAndRemovePairs finds 62 of 64 dice after the same wait.
		EngineLoop.Run(0.3f);
	}

	/// <summary>Removes every die of the shape by taps.</summary>
	static void ClearShape()
	{
		int removed = 0;
		// The loop is capped at 400 rounds; each round removes one pair, so even the 216 dice of
		// level six need only 108.
		for (int i = 0; i < 400; ++i)
		{
			// The label reads removed / total, as "2 / 64"; splitting on '/' and int.Parse, which
			// allows the surrounding spaces, gives {2, 64}.
			int[] count = Gui.m_CountLabel.text.Split('/').Select(int.Parse).ToArray();
			// A new shape has begun (proficient mode) or this one is cleared.
			if (count[0] < removed || count[0] == count[1]) return;
			// The last count is kept so that a count lower than it shows the next shape has
			// started.
			removed = count[0];
			TapPair(VisiblePair());
		}
	}

	static bool MusicPlaying(string clip)
	{
		MusicController music = MusicController.instance;
		// The game has two music sources, and the check passes when either of them is playing a
		// clip of that name.
		return new[] { music.m_AudioSource1, music.m_AudioSource2 }.Any(a => a.isPlaying && a.clip.name == clip);
	}

	[Fact]
	public void StartUpAppliesSavedSettingsAndTheScreen()
	{
		Directory.CreateDirectory(m_Data);
		// Sound muted, music not muted, theme index 2, all written before Start so that start-up
		// reads them.
		File.WriteAllText(Path.Combine(m_Data, "Settings.xml"), "<Settings MuteSound=\"true\" MuteMusic=\"false\" ThemeIndex=\"2\" />");
		Screen.width = 800;
		Screen.height = 1280;
		Screen.dpi = 213;
		Start();
		Assert.True(SoundController.instance.mute);
		// The check boxes show the opposite of the mute flags: muted sound leaves m_SoundMute
		// unchecked, and music that plays leaves m_MusicMute checked.
		Assert.False(Gui.m_SoundMute.isChecked);
		Assert.False(MusicController.instance.mute);
		Assert.True(Gui.m_MusicMute.isChecked);
		Assert.Equal(AdMobAndroidAd.BANNER_728x90, AndroidAdMob.instance.adType);
		Assert.Equal(GameInit.GraphicsQuality.Medium, GameInit.instance.Quality);
		Assert.Equal(-33.75f, Gui.m_GameMenu_2.transform.localPosition.y, 3);
		Assert.Equal("MahJah_GUI_Atlas_MD", GameInit.instance.m_Atlas.replacement.name);
		Assert.Equal("Font_Small_MD", GameInit.instance.m_FontSmall.replacement.name);
		// Theme index 2 is the Forest set here; MuteThemesAndSettingsSurviveARestart saves index 3
		// for Sunset.
		Assert.Contains("theme: dice Dices_Forest_MD, background Background_Forest_MD", GameScene.Show());
		Assert.True(MusicPlaying("Menu"));
		Assert.Contains("[AdMob] banner BANNER_728x90 at ADMOB_BOTTOM_CENTER", Output.ToString());
		// EngineTest leaves the platform signed out, so start-up itself signs in.
		Assert.True(Jalsato.Authorizer.IsAuthorized());
		EngineLoop.Run(1);
		// After one second only the main menu and the logo are still open.
		Assert.Equal(new[] { "MainMenu", "Logo" }, Panels());
	}

	[Theory]
	[InlineData(480, 800, 240, AdMobAndroidAd.BANNER_320x50, GameInit.GraphicsQuality.Low, 30.0f)]
	[InlineData(640, 960, 326, AdMobAndroidAd.BANNER_320x50, GameInit.GraphicsQuality.Medium, 50.0f)]
	[InlineData(600, 1024, 160, AdMobAndroidAd.BANNER_468x60, GameInit.GraphicsQuality.Medium, 28.125f)]
	[InlineData(1200, 1920, 0, AdMobAndroidAd.BANNER_320x50, GameInit.GraphicsQuality.High, 25.0f)]
	public void BannerAndQualityFollowTheScreen(int width, int height, float dpi, AdMobAndroidAd banner, GameInit.GraphicsQuality quality, float adSpace)
	{
		// The rows run from a small 240 dpi phone to a large screen that reports a dpi of 0; only
		// the 600 x 1024 row at 160 dpi gets the 468 x 60 banner.
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		Start();
		Assert.Equal(banner, AndroidAdMob.instance.adType);
		Assert.Equal(quality, GameInit.instance.Quality);
		// IsLowend is true exactly when the quality is Low.
		Assert.Equal(quality == GameInit.GraphicsQuality.Low, GameInit.instance.IsLowend);
		Assert.Equal(-adSpace, Gui.m_GameMenu_3.transform.localPosition.y, 3);
	}

	[Fact]
	public void PaidVersionHasNoAdSpace()
	{
		Start(paid: true);
		// A paid build keeps no room for a banner, so the menu stays at y 0, while the free build
		// at 640 x 960 moves its menu down by 50.
		Assert.Equal(0, Gui.m_GameMenu_2.transform.localPosition.y);
	}

	[Fact]
	public void MenuButtonsMoveBetweenPanels()
	{
		Start();
		// Level buttons are not on screen at the main menu, so the click returns false and does
		// nothing.
		Assert.False(GameScene.Click(Action.LevelMenu_StartLevel_1));
		Click(Action.MainMenu_Play);
		Assert.Contains("LevelMenu", Panels());
		Click(Action.LevelMenu_ReturnToModeMenu);
		Click(Action.MainMenu_Credits);
		Assert.Contains("CreditsMenu", Panels());
		Click(Action.CreditsMenu_ReturnToMainMenu);
		Click(Action.MainMenu_Theme);
		Assert.Contains("ThemeMenu", Panels());
		Click(Action.ThemeMenu_ReturnToMainMenu);
		EngineLoop.Run(1);
		Assert.Equal(new[] { "MainMenu", "Logo" }, Panels());
	}

	[Fact]
	public void PaidPlayGoesThroughTheModeMenu()
	{
		Start(paid: true);
		Click(Action.MainMenu_Play);
		EngineLoop.Run(1);
		Assert.Equal(new[] { "ModeMenu", "Logo" }, Panels());
		Click(Action.ModeMenu_Free);
		Click(Action.LevelMenu_ReturnToModeMenu);
		EngineLoop.Run(1);
		Assert.Equal(new[] { "ModeMenu", "Logo" }, Panels());
		Click(Action.ModeMenu_ReturnToMainMenu);
		Assert.Contains("MainMenu", Panels());
	}

	[Theory]
	[InlineData(0, 64)]
	[InlineData(1, 72)]
	[InlineData(2, 108)]
	[InlineData(3, 152)]
	[InlineData(4, 208)]
	[InlineData(5, 216)]
	[InlineData(6, 112)]
	[InlineData(7, 152)]
	[InlineData(8, 152)]
	public void EachLevelSpawnsItsShapeInBothModes(int level, int count)
	{
		Start(paid: true);
		List<int> lastPlaced = new List<int>();
		// Both modes run in one test, so the pictures of the last dice can be compared across them
		// at the end.
		foreach (Action mode in new[] { Action.ModeMenu_Free, Action.ModeMenu_Pro })
		{
			Click(Action.MainMenu_Play);
			Click(mode);
			Click(Action.LevelMenu_StartLevel_1 + level);
			// The total in the count label grows as dice spawn: 1 at the click, 2 after one more
			// frame, and the full count after count / 60 + 0.5 seconds, which is 216 / 60 + 0.5 =
			// 4.1 s for level six.
			Assert.Equal("0 / 1", Gui.m_CountLabel.text);
			EngineLoop.Frame();
			Assert.Equal("0 / 2", Gui.m_CountLabel.text);
			EngineLoop.Run(count / 60.0f + 0.5f);
			Assert.Equal(string.Format("0 / {0}", count), Gui.m_CountLabel.text);
			Dice[] dice = UnityEngine.Object.FindObjectsOfType(typeof(Dice)).Cast<Dice>().ToArray();
			Assert.Equal(count, dice.Length);
			// All positions differ, so no two dice share a place, and each picture has an even
			// number of dice, so every die can be paired.
			Assert.Equal(count, dice.Select(d => d.transform.position.ToString()).Distinct().Count());
			Assert.All(dice.GroupBy(d => d.diceIndex), g => Assert.Equal(0, g.Count() % 2));
			lastPlaced.Add(dice[count - 1].diceIndex);
			Click(Action.GameMenu_Pause);
			EngineLoop.Run(1);
			Click(Action.PauseMenu_ReturnToMainMenu);
			// Going back to the main menu removes every die.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Dice)));
		}
		// At least one of the two modes ends on a picture other than 0.
		Assert.Contains(lastPlaced, picture => picture != 0);
	}

	[Fact]
	public void TapsSelectUnselectReselectAndRemovePairs()
	{
		Start();
		Play(Action.LevelMenu_StartLevel_1);
		GameObject marker = Game.instance.m_Marker;
		List<KeyValuePair<int, Vector2>> seen = GameScene.DiceInView();
		KeyValuePair<int, Vector2> first = seen[0];
		KeyValuePair<int, Vector2> other = seen.First(d => d.Key != first.Key);
		GameScene.Tap(first.Value.x, first.Value.y);
		Assert.True(marker.active);
		// A second tap on the same die unselects it, so the marker hides.
		GameScene.Tap(first.Value.x, first.Value.y);
		Assert.False(marker.active);
		GameScene.Tap(first.Value.x, first.Value.y);
		GameScene.Tap(other.Value.x, other.Value.y);
		// Tapping a die of another picture while one is selected keeps the marker shown and
		// removes nothing.
		Assert.True(marker.active);
		Assert.Equal("0 / 64", Gui.m_CountLabel.text);
		// Tapping it again unselects it, so VisiblePair starts with nothing selected.
		GameScene.Tap(other.Value.x, other.Value.y);

		Vector2[] pair = VisiblePair();
		GameScene.Tap(pair[0].x, pair[0].y);
		GameScene.Tap(pair[1].x, pair[1].y);
		Assert.False(marker.active);
		Assert.Equal("2 / 64", Gui.m_CountLabel.text);
		int score = int.Parse(Gui.m_ScoreLabel.text);
		// The score is 1000 for the pair plus a bonus, shown in yellow, of 1 to 1000.
		Assert.InRange(score, 1001, 2000);
		Assert.StartsWith("[00FF00]1000[-] + [FFFF00]", Gui.m_ScoreInfoLabel.text);
		Assert.Equal(1.0f, Gui.m_BonusProgressBar.fillAmount, 1);
		EngineLoop.Run(0.3f);
		Assert.Equal(62, UnityEngine.Object.FindObjectsOfType(typeof(Dice)).Length);

		TapPair(VisiblePair());
		// A second match made right away adds a green 100 to the breakdown.
		Assert.Contains("+ [00FF00]100[-]", Gui.m_ScoreInfoLabel.text);
	}

	[Fact]
	public void LateMatchesScoreNoBonusAndEndTheCombo()
	{
		Start();
		Play(Action.LevelMenu_StartLevel_1);
		TapPair(VisiblePair());
		EngineLoop.Run(5.5f);
		// After 5.5 s the bonus bar is empty, so the next match scores exactly 1000, with no bonus
		// or 100 part.
		Assert.Equal(0, Gui.m_BonusProgressBar.fillAmount);
		int score = int.Parse(Gui.m_ScoreLabel.text);
		TapPair(VisiblePair());
		Assert.Equal(score + 1000, int.Parse(Gui.m_ScoreLabel.text));
		Assert.Equal("[00FF00]1000[-]", Gui.m_ScoreInfoLabel.text);
		EngineLoop.Run(1.5f);
		// The breakdown label hides itself 1.5 s later.
		Assert.False(Gui.m_ScoreInfoLabel.gameObject.active);
	}

	[Fact]
	public void DragTurnsTheViewAndPinchZoomsWithinLimits()
	{
		Start();
		Play(Action.LevelMenu_StartLevel_1);
		Quaternion before = ArcBallCamera.instance.transform.rotation;
		GameScene.Drag(200, 480, 440, 480);
		// Forward directions are compared instead of rotations because the stub's Quaternion has
		// no == operator; Vector3's == allows a difference of 1e-5.
		Assert.True(Quaternion.Inverse(before) * ArcBallCamera.instance.transform.rotation * Vector3.forward != Vector3.forward);
		GameScene.Pinch(-600);
		// The distance is held between 10 and 40: -600 reaches the floor of 10, the 300 that
		// follows moves it from 10 to 15, and 6000 reaches the ceiling of 40.
		Assert.Equal(10.0f, ArcBallCamera.instance.cameraDistance);
		GameScene.Pinch(300);
		Assert.Equal(15.0f, ArcBallCamera.instance.cameraDistance, 3);
		GameScene.Pinch(6000);
		Assert.Equal(40.0f, ArcBallCamera.instance.cameraDistance);
		// The camera sits at minus the distance along its parent's z axis.
		Assert.Equal(-40.0f, Camera.main.transform.localPosition.z);
	}

	[Fact]
	public void FreeClockCountsUpAndClearingEndsTheGame()
	{
		Start(debug: true);
		Play(Action.LevelMenu_StartLevel_1);
		EngineLoop.Run(65);
		// The clock counts up in minutes and seconds, so after 65 s it begins "1:0".
		Assert.Equal("1:0", Gui.m_TimeLabel.text.Substring(0, 3));
		ClearShape();
		EngineLoop.Run(1);
		Assert.Equal(new[] { "ResultMenu", "Logo" }, Panels());
		Assert.Equal(Gui.m_ScoreLabel.text, Gui.m_ResultScoreLabel.text);
		Assert.StartsWith("1:", Gui.m_ResultTimeLabel.text);
		Assert.Contains("Jalsato: ReportScoreComplete (True)", Output.ToString());
		// A free game of level one reports to board 2562, which then holds one score equal to the
		// result.
		BoardData board = JalsatoServer.Data.leaderboards.Single(b => b.id == "2562");
		Assert.Equal(long.Parse(Gui.m_ResultScoreLabel.text), board.scores.Single().value);
		Assert.True(MusicPlaying("Menu"));
	}

	[Fact]
	public void ProClockCountsDownAndAClearedShapeStartsTheNextStep()
	{
		Start(paid: true);
		Play(Action.LevelMenu_StartLevel_2, Action.ModeMenu_Pro);
		// Pro mode counts down, starting from a time that begins 4:1, with the step number 0 in
		// brackets.
		Assert.StartsWith("(0) 4:1", Gui.m_TimeLabel.text);
		ClearShape();
		// Clearing the shape moves the label to step 1.
		Assert.Equal("(1) 4:03", Gui.m_TimeLabel.text);
		Assert.Contains("[00FFFF]", Gui.m_ScoreInfoLabel.text);
		EngineLoop.Run(2);
		// Two seconds later the next shape has spawned its 72 dice.
		Assert.Equal("0 / 72", Gui.m_CountLabel.text);
	}

	[Fact]
	public void RunningOutOfTimeHidesTheDiceAndEndsTheGame()
	{
		Start(paid: true);
		Play(Action.LevelMenu_StartLevel_1, Action.ModeMenu_Pro);
		// A restart shows 3:48, that is 228 s, so the 4 s of Play plus 227 s run past the end of
		// the pro clock.
		EngineLoop.Run(227);
		Assert.Equal(new[] { "ResultMenu", "Logo" }, Panels());
		// The stub's GameObject.Find skips inactive objects, so null means the container is
		// inactive or gone.
		Assert.False(GameObject.Find("DiceContainer") != null);
		Assert.Equal("0", Gui.m_ResultScoreLabel.text);
		// A score of 0 is still reported, to board 10001468.
		Assert.Equal(0, JalsatoServer.Data.leaderboards.Single(b => b.id == "10001468").scores.Single().value);
	}

	[Fact]
	public void PauseResumeRestartHelpAndReturn()
	{
		Start();
		Click(Action.MainMenu_Play);
		Click(Action.LevelMenu_StartLevel_6);
		Click(Action.GameMenu_Pause);
		EngineLoop.Run(1);
		// Pausing hides the dice even while they are still spawning.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Dice)));
		Assert.False(SoundController.instance.m_SpawnDiceAudSrc.loop);
		Assert.True(MusicPlaying("Menu"));
		Click(Action.PauseMenu_Help);
		Assert.Contains("HelpMenu", Panels());
		Click(Action.HelpMenu_ReturnToPauseMenu);
		Click(Action.PauseMenu_Resume);
		EngineLoop.Run(1);
		int shown = UnityEngine.Object.FindObjectsOfType(typeof(Dice)).Length;
		// On resume the dice spawned so far show, more than one and fewer than all 216, and the
		// spawn sound loops again.
		Assert.InRange(shown, 2, 215);
		Assert.True(SoundController.instance.m_SpawnDiceAudSrc.loop);
		Assert.True(MusicPlaying("Classic_1"));
		EngineLoop.Run(4);
		Assert.Equal("0 / 216", Gui.m_CountLabel.text);

		Click(Action.GameMenu_Pause);
		Click(Action.PauseMenu_Restart);
		// A restart begins the spawn again from "0 / 1".
		Assert.Equal("0 / 1", Gui.m_CountLabel.text);
		EngineLoop.Run(4);
		Assert.Equal(216, UnityEngine.Object.FindObjectsOfType(typeof(Dice)).Length);	// the pause's hide no longer hides them
		Click(Action.GameMenu_Pause);
		Click(Action.PauseMenu_ReturnToLevelMenu);
		Assert.Contains("LevelMenu", Panels());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Dice)));
	}

	[Fact]
	public void ResultMenuRestartsOrReturns()
	{
		Start(paid: true);
		Play(Action.LevelMenu_StartLevel_1, Action.ModeMenu_Pro);
		EngineLoop.Run(227);
		Click(Action.ResultMenu_Restart);
		// The restarted pro game shows the clock at its start again, 3:48 with step 0.
		Assert.Equal("(0) 3:48", Gui.m_TimeLabel.text);
		// 230 s is more than the 228 s on the clock, so this game also ends in the result menu,
		// from which the test returns.
		EngineLoop.Run(230);
		Click(Action.ResultMenu_ReturnToLevelMenu);
		Assert.Contains("LevelMenu", Panels());
		Click(Action.LevelMenu_ReturnToModeMenu);
		Click(Action.ModeMenu_ReturnToMainMenu);
		Assert.Contains("MainMenu", Panels());
	}

	[Fact]
	public void MuteThemesAndSettingsSurviveARestart()
	{
		Start();
		Play(Action.LevelMenu_StartLevel_1);
		Click(Action.GameMenu_Pause);
		Click(Action.PauseMenu_MuteSound);
		Click(Action.PauseMenu_MuteMusic);
		// Both boxes are now unchecked, as for muted sound at start-up.
		Assert.False(Gui.m_SoundMute.isChecked);
		Assert.False(Gui.m_MusicMute.isChecked);
		Assert.Equal(0, SoundController.instance.m_ButtonAudSrc.volume);
		EngineLoop.Run(1);
		Assert.False(MusicPlaying("Menu"));
		Click(Action.PauseMenu_ReturnToMainMenu);
		Click(Action.MainMenu_Theme);
		Click(Action.ThemeMenu_4);
		// ThemeMenu_4 selects the Sunset set, which is saved below as ThemeIndex 3.
		Assert.Contains("theme: dice Dices_Sunset_MD, background Background_Sunset_MD, panel RGBA(0.500, 0.200, 0.100, 1.000)", GameScene.Show());
		// The colours are compared as text with three decimals, so small float differences don't
		// count.
		Assert.Equal(new Color(0.8f, 0.4f, 0.2f).ToString(), GameObject.Find("ThemeMenu_1").GetComponent<UIButton>().defaultColor.ToString());
		Assert.Equal("Sunset_1", MusicController.instance.m_AudioSource2.clip.name);
		// Quit is broadcast before the reset, and the second Start uses the same data folder,
		// where it must find the mutes and the theme.
		EngineLoop.Broadcast("OnApplicationQuit");

		EngineLoop.Reset();
		Start();
		Assert.True(SoundController.instance.mute && MusicController.instance.mute);
		Assert.Contains("Dices_Sunset_MD", GameScene.Show());
		Assert.Contains("ThemeIndex=\"3\"", File.ReadAllText(Path.Combine(m_Data, "Settings.xml")));
	}

	[Fact]
	public void LeaderboardsOpenTheDashboardOrSignIn()
	{
		Start();
		Click(Action.MainMenu_Leaderboards);
		// From the main menu the dashboard opens with no parameters; from the pause menu of level
		// three it opens with that level's board 10001470.
		Assert.Contains("[Dashboard] Ranking List {}", Output.ToString());
		Play(Action.LevelMenu_StartLevel_3);
		Click(Action.GameMenu_Pause);
		Click(Action.PauseMenu_Leaderboards);
		Assert.Contains("[Dashboard] Ranking List {\"leaderboard_id\":\"10001470\"}", Output.ToString());
		// After the reset the platform is signed out, so the same click signs in instead of
		// opening the dashboard.
		JalsatoServer.Reset();
		Click(Action.PauseMenu_Leaderboards);
		Assert.EndsWith("Jalsato: Login success", Output.ToString().Trim());
		Assert.True(Jalsato.Authorizer.IsAuthorized());
	}

	[Fact]
	public void TimeLabelsSplitHoursMinutesAndSteps()
	{
		Start();
		Gui.SetTime(1, 3, 65.5f);
		// 65.5 s shows as 1:05, with the seconds cut down to whole ones and padded to two digits,
		// after step 3 in brackets.
		Assert.Equal("(3) 1:05", Gui.m_TimeLabel.text);
		Gui.SetResultTime(0, 0, 3725.6f);
		// 3725.6 s is 1 h 2 min 5.6 s, shown as 1:02:05; under a minute only the seconds show, as
		// 9.
		Assert.Equal("1:02:05", Gui.m_ResultTimeLabel.text);
		Gui.SetResultTime(0, 0, 9);
		Assert.Equal("9", Gui.m_ResultTimeLabel.text);
	}

	[Fact]
	public void AppPauseHoldsTheMusicAndResumeRequestsTheBannerAgain()
	{
		Start();
		EngineLoop.Broadcast("OnApplicationPause", true);
		MusicController.instance.m_AudioSource1.Pause();	// the device stops the sound in the background
		EngineLoop.Run(1);
		Assert.False(MusicPlaying("Menu"));
		EngineLoop.Broadcast("OnApplicationPause", false);
		EngineLoop.Run(1);
		Assert.True(MusicPlaying("Menu"));
		// The banner is asked for twice, once at start-up and again on resume; the number of split
		// pieces minus one counts the lines.
		Assert.Equal(2, Output.ToString().Split("[AdMob] banner").Length - 1);
	}

	[Fact]
	public void OrbitCameraTurnsAndZoomsWithinItsLimits()
	{
		GameObject pivot = new GameObject("Orbit");
		// The pivot starts at a yaw of 30 and a pitch of -20 degrees.
		pivot.transform.localRotation = Quaternion.AngleAxis(30, Vector3.up) * Quaternion.AngleAxis(-20, Vector3.right);
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = pivot.transform;
		camera.transform.localPosition = new Vector3(0, 0, -20);
		OrbitCamera orbit = pivot.AddComponent<OrbitCamera>();
		orbit.m_Camera = camera;
		EngineLoop.Begin();
		EngineLoop.Frame();
		Assert.Equal(30, orbit.cameraYaw, 3);
		Assert.Equal(-20, orbit.cameraPitch, 3);
		orbit.Rotate(new Vector2(60, -100000));
		orbit.Zoom(-100000);
		EngineLoop.Frame();
		// An x of 60 adds 10 to the yaw, the huge y drives the pitch to its limit of 89, and the
		// huge zoom sets the distance to its floor of 10.
		Assert.Equal(40, orbit.cameraYaw, 3);
		Assert.Equal(89, orbit.cameraPitch);
		Assert.Equal(10, orbit.cameraDistance);
		Assert.Equal(89, pivot.transform.rotation.eulerAngles.x, 1);
		Assert.Equal(10, camera.transform.position.magnitude, 3);
		// The camera ends 10 units from the origin, facing it.
		Assert.True(Vector3.Dot(camera.transform.forward, -camera.transform.position.normalized) > 0.999f);
	}

	[Fact]
	public void ViewportFollowsItsCorners()
	{
		Screen.width = 800;
		Screen.height = 600;
		Camera source = new GameObject("Main Camera").AddComponent<Camera>();
		GameObject topLeft = new GameObject("TopLeft");
		topLeft.transform.position = source.ScreenToWorldPoint(new Vector3(100, 500, 10));
		GameObject bottomRight = new GameObject("BottomRight");
		bottomRight.transform.position = source.ScreenToWorldPoint(new Vector3(300, 200, 10));
		GameObject ui = new GameObject("UICamera");
		Camera camera = ui.AddComponent<Camera>();
		UIViewport viewport = ui.AddComponent<UIViewport>();
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		viewport.fullSize = 2;
		EngineLoop.Begin();
		EngineLoop.Frame();
		// The corners lie at screen points (100, 500) and (300, 200) on 800 x 600, so x = 100 /
		// 800 = 0.125, y = 200 / 600 = 1/3, width = 200 / 800 = 0.25 and height = 300 / 600 = 0.5.
		Assert.Equal(0.125f, camera.rect.x, 3);
		Assert.Equal(1 / 3.0f, camera.rect.y, 3);
		Assert.Equal(0.25f, camera.rect.width, 3);
		Assert.Equal(0.5f, camera.rect.height, 3);
		Assert.Equal(1, camera.orthographicSize, 3);
	}

	[Fact]
	public void CubeRotatorSpinsUntilToggled()
	{
		CubeRotator cube = new GameObject("Cube").AddComponent<CubeRotator>();
		EngineLoop.Begin();
		EngineLoop.Run(1);
		// One second turns the cube 15 degrees about z.
		Assert.Equal(15, cube.transform.localRotation.eulerAngles.z, 1);
		cube.togglePauseRotation();
		EngineLoop.Run(1);
		// Once toggled, it no longer turns.
		Assert.Equal(15, cube.transform.localRotation.eulerAngles.z, 1);
	}

	[Fact]
	public void KongregateLoadsItsApiAndPostsScoresToThePage()
	{
		Kongregate kongregate = new GameObject("Kongregate").AddComponent<Kongregate>();
		EngineLoop.Begin();
		kongregate.SubmitScore(3, 500);
		Assert.Contains("[page] eval: var kongregate; kongregateAPI.loadAPI(onComplete);", Output.ToString());
		// Level 3's score goes to the stat "Level_3".
		Assert.Contains("[page] call: kongregate.stats.submit(\"Level_3\", 500)", Output.ToString());
	}
}
