/*
 * Routes every menu button press to a screen change and, where needed, a call into the game
 * session. ButtonClick plays the button sound and then switches on a GUIAction. Most cases only
 * call GameGUI.SetState; the level, pause, result and theme cases also drive Game,
 * SoundController, MusicController, GameSettings or ThemeController. The mode chosen in the mode
 * menu, or forced to 0 in the Free version, is kept in m_ModeIndex until a level button passes it
 * to Game.StartGame. Game calls EndGame when a session finishes, to bring up the result screen.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
	/// <summary>
	/// Cached result of the scene lookup done by the instance property; stays null until first
	/// access.
	/// </summary>
	static GUIController m_GUIController = null;

	/// <summary>
	/// Mode passed to Game.StartGame: 0 is set by ModeMenu_Free or by Play in the Free version, 1
	/// by ModeMenu_Pro. It keeps its value while moving between menus, so a later level button
	/// replays the last chosen mode.
	/// </summary>
	int m_ModeIndex;
	
	/// <summary>
	/// Values are grouped by hundreds, one block per menu (100s main, 200s level, 300s credits, and
	/// so on up to 900s theme).
	/// </summary>
	public enum GUIAction
	{
		None = 0,
		MainMenu_Play = 100,
		MainMenu_Credits = 101,
		MainMenu_Leaderboards = 102,
		MainMenu_Achievements = 103,
		MainMenu_Theme = 104,
		LevelMenu_ReturnToModeMenu = 200,
		LevelMenu_StartLevel_1 = 201,
		LevelMenu_StartLevel_2 = 202,
		LevelMenu_StartLevel_3 = 203,
		LevelMenu_StartLevel_4 = 204,
		LevelMenu_StartLevel_5 = 205,
		LevelMenu_StartLevel_6 = 206,
		LevelMenu_StartLevel_7 = 207,
		LevelMenu_StartLevel_8 = 208,
		LevelMenu_StartLevel_9 = 209,
		CreditsMenu_ReturnToMainMenu = 300,
		HelpMenu_ReturnToPauseMenu = 400,
		ResultMenu_ReturnToMainMenu = 500,
		ResultMenu_ReturnToLevelMenu = 501,
		ResultMenu_Restart = 502,
		PauseMenu_ReturnToMainMenu = 600,
		PauseMenu_ReturnToLevelMenu = 601,
		PauseMenu_Resume = 602,
		PauseMenu_Restart = 603,
		PauseMenu_Help = 604,
		PauseMenu_MuteSound = 605,
		PauseMenu_MuteMusic = 606,
		PauseMenu_Leaderboards = 607,
		GameMenu_Pause = 700,
		ModeMenu_Pro = 800,
		ModeMenu_Free = 801,
		ModeMenu_ReturnToMainMenu = 802,
		ThemeMenu_1 = 900,
		ThemeMenu_2 = 901,
		ThemeMenu_3 = 902,
		ThemeMenu_4 = 903,
		ThemeMenu_5 = 904,
		ThemeMenu_ReturnToMainMenu = 905,
	}

	#region Singleton

	/// <summary>
	/// Lazily finds the GUIController in the scene on first use and caches it; FindObjectOfType
	/// returns null if there is none.
	/// </summary>
	public static GUIController instance
	{
		get{
			if (m_GUIController == null)
				m_GUIController = FindObjectOfType(typeof (GUIController)) as GUIController;
			return m_GUIController;
		}
	}

	#endregion

	public void ButtonClick(GUIAction action)
	{
		// Runs for every action, including None and MainMenu_Achievements, which have no other
		// effect.
		SoundController.instance.Button();
		
		switch (action)
		{
			// Main Menu
			case GUIAction.MainMenu_Play:
			// The Free version skips the mode menu and always plays mode 0.
			if (GameInit.instance.m_Version == GameInit.Version.Free)
			{
				m_ModeIndex = 0;
				GameGUI.instance.SetState(GameGUI.State.LevelMenu);
			}
			else
			{
				GameGUI.instance.SetState(GameGUI.State.ModeMenu);
			}
			
			break;
			
			case GUIAction.MainMenu_Theme:
			GameGUI.instance.SetState(GameGUI.State.ThemeMenu);
			break;
			
			case GUIAction.MainMenu_Leaderboards:
			JalsatoPlatform.instance.ShowLeaderboardTodays();
			break;
			
			case GUIAction.MainMenu_Achievements:
			break;
			
			case GUIAction.MainMenu_Credits:
			GameGUI.instance.SetState(GameGUI.State.CreditsMenu);
			break;
			
			// Level Menu
			case GUIAction.LevelMenu_ReturnToModeMenu:
			// Mirrors MainMenu_Play: in the Free version the mode menu was never shown, so going
			// back leads straight to the main menu.
			if (GameInit.instance.m_Version == GameInit.Version.Free)
			{
				GameGUI.instance.SetState(GameGUI.State.MainMenu);
			}
			else
			{
				GameGUI.instance.SetState(GameGUI.State.ModeMenu);
			}
			
			break;
			
			// Each level button passes its number minus one as the level index; the screen
			// switches to the game view before the session starts spawning dice.
			case GUIAction.LevelMenu_StartLevel_1:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 0);
			break;
			
			case GUIAction.LevelMenu_StartLevel_2:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 1);
			break;
			
			case GUIAction.LevelMenu_StartLevel_3:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 2);
			break;
			
			case GUIAction.LevelMenu_StartLevel_4:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 3);
			break;

			case GUIAction.LevelMenu_StartLevel_5:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 4);
			break;

			case GUIAction.LevelMenu_StartLevel_6:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 5);
			break;

			case GUIAction.LevelMenu_StartLevel_7:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 6);
			break;

			case GUIAction.LevelMenu_StartLevel_8:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 7);
			break;

			case GUIAction.LevelMenu_StartLevel_9:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.StartGame(m_ModeIndex, 8);
			break;
			
			// Credits Menu
			case GUIAction.CreditsMenu_ReturnToMainMenu:
			GameGUI.instance.SetState(GameGUI.State.MainMenu);
			break;
			
			
			// Help Menu
			case GUIAction.HelpMenu_ReturnToPauseMenu:
			GameGUI.instance.SetState(GameGUI.State.PauseMenu);
			break;
			
			
			// Result Menu
			case GUIAction.ResultMenu_ReturnToMainMenu:
			GameGUI.instance.SetState(GameGUI.State.MainMenu);
			break;
			
			// No CancelGame here, because the session has already stopped through Game.EndGame.
			case GUIAction.ResultMenu_ReturnToLevelMenu:
			GameGUI.instance.SetState(GameGUI.State.LevelMenu);
			break;
			
			// RestartGame reuses the mode and level stored in Game, not m_ModeIndex.
			case GUIAction.ResultMenu_Restart:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.RestartGame();
			break;
			
			
			// Pause Menu
			case GUIAction.PauseMenu_ReturnToMainMenu:
			// CancelGame sets the game to Idle and destroys the dice, ending the paused session.
			GameGUI.instance.SetState(GameGUI.State.MainMenu);
			Game.instance.CancelGame();
			break;
			
			case GUIAction.PauseMenu_ReturnToLevelMenu:
			GameGUI.instance.SetState(GameGUI.State.LevelMenu);
			Game.instance.CancelGame();
			break;
			
			case GUIAction.PauseMenu_Help:
			GameGUI.instance.SetState(GameGUI.State.HelpMenu);
			break;
			
			case GUIAction.PauseMenu_Resume:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.ResumeGame();
			break;
			
			case GUIAction.PauseMenu_Restart:
			GameGUI.instance.SetState(GameGUI.State.GameMenu);
			Game.instance.RestartGame();
			break;
			
			case GUIAction.PauseMenu_MuteSound:
			// Toggles the mute flag, hands GameGUI the opposite value and records the flag in the
			// settings. Example: mute false becomes true, GameGUI.MuteSound(false) is called and
			// m_MuteSound is stored as true.
			SoundController.instance.mute = !SoundController.instance.mute;
			GameGUI.instance.MuteSound(!SoundController.instance.mute);
			GameSettings.instance.m_XmlSettings.m_MuteSound = SoundController.instance.mute;
			break;
			
			case GUIAction.PauseMenu_MuteMusic:
			MusicController.instance.mute = !MusicController.instance.mute;
			GameGUI.instance.MuteMusic(!MusicController.instance.mute);
			GameSettings.instance.m_XmlSettings.m_MuteMusic = MusicController.instance.mute;
			break;
			
			case GUIAction.PauseMenu_Leaderboards:
			// Unlike the main menu, which calls the overload with no arguments, this passes the
			// running session's mode and level.
			JalsatoPlatform.instance.ShowLeaderboardTodays(Game.instance.modeIndex, Game.instance.levelIndex);
			break;
			
			// Game Menu
			case GUIAction.GameMenu_Pause:
			GameGUI.instance.SetState(GameGUI.State.PauseMenu);
			Game.instance.PauseGame();
			break;
			
			case GUIAction.ModeMenu_Pro:
			GameGUI.instance.SetState(GameGUI.State.LevelMenu);
			m_ModeIndex = 1;
			break;
			
			case GUIAction.ModeMenu_Free:
			GameGUI.instance.SetState(GameGUI.State.LevelMenu);
			m_ModeIndex = 0;
			break;
			
			case GUIAction.ModeMenu_ReturnToMainMenu:
			GameGUI.instance.SetState(GameGUI.State.MainMenu);
			break;
			
			case GUIAction.ThemeMenu_1:
			// Theme buttons store their number minus one and load that theme at once; the GUI
			// state is not changed, so the theme menu stays open.
			GameSettings.instance.m_XmlSettings.m_ThemeIndex = 0;
			ThemeController.instance.LoadTheme(0);
			break;
			
			case GUIAction.ThemeMenu_2:
			GameSettings.instance.m_XmlSettings.m_ThemeIndex = 1;
			ThemeController.instance.LoadTheme(1);
			break;
			
			case GUIAction.ThemeMenu_3:
			GameSettings.instance.m_XmlSettings.m_ThemeIndex = 2;
			ThemeController.instance.LoadTheme(2);
			break;

			case GUIAction.ThemeMenu_4:
			GameSettings.instance.m_XmlSettings.m_ThemeIndex = 3;
			ThemeController.instance.LoadTheme(3);
			break;

			case GUIAction.ThemeMenu_5:
			GameSettings.instance.m_XmlSettings.m_ThemeIndex = 4;
			ThemeController.instance.LoadTheme(4);
			break;
			
			case GUIAction.ThemeMenu_ReturnToMainMenu:
			GameGUI.instance.SetState(GameGUI.State.MainMenu);
			break;
		}
	}
	
	/// <summary>
	/// Called by Game after it has set the result time and score.
	/// </summary>
	public void EndGame()
	{
		GameGUI.instance.SetState(GameGUI.State.ResultMenu);
	}
}
