/*
 * The game's scene, made in code with the values the scene gives its objects, and the host's
 * part of the engine: buttons clicked, touches fed, frames run and the screen shown as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code and then drives it as a player would. Build must run first: it
/// creates every component with its field values and fills s_Buttons, which Click reads. Click, Tap
/// and Pinch each feed one input and then run one engine frame through EngineLoop.Frame. Drag runs
/// a frame after each of its ten steps. DiceInView and Show read the live scene back through
/// FindObjectsOfType, so they report whatever the frames have left.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// One theme per name, paired by index with the rows of colors in Build; a sixth name needs a
	/// sixth row, or colors[i] goes out of range.
	/// </summary>
	public static readonly string[] ThemeNames = { "Classic", "Ocean", "Forest", "Sunset", "Night" };

	/// <summary>
	/// Button object per GUI action, filled by Build and read by Click.
	/// </summary>
	static Dictionary<GUIController.GUIAction, GameObject> s_Buttons;

	/// <summary>Makes the scene's objects; EngineLoop.Begin(typeof(GameInit)) then starts it.</summary>
	public static void Build(bool paid, bool debug)
	{
		// GameInit gets the version, the debug flag, the atlas and the fonts; the atlas and fonts
		// are prefab objects made by Asset.
		GameInit init = new GameObject("GameInit").AddComponent<GameInit>();
		init.m_Version = paid ? GameInit.Version.Paid : GameInit.Version.Free;
		init.m_Debug = debug;
		init.m_Atlas = Asset<UIAtlas>("MahJah_GUI_Atlas");
		init.m_FontBig = Asset<UIFont>("Font_Big");
		init.m_FontSmall = Asset<UIFont>("Font_Small");
		new GameObject("GameSettings").AddComponent<GameSettings>();

		GameObject root = new GameObject("GameGUI");
		GameGUI gui = root.AddComponent<GameGUI>();
		gui.m_MainMenu = Panel(root, "MainMenu", MenuTween.TweenDirection.DownUp);
		gui.m_LevelMenu = Panel(root, "LevelMenu", MenuTween.TweenDirection.RightLeft);
		gui.m_GameMenu_1 = Panel(root, "GameMenu_1", MenuTween.TweenDirection.UpDown);
		gui.m_GameMenu_2 = Panel(root, "GameMenu_2", MenuTween.TweenDirection.UpDown);
		gui.m_GameMenu_3 = Panel(root, "GameMenu_3", MenuTween.TweenDirection.UpDown);
		gui.m_PauseMenu = Panel(root, "PauseMenu", MenuTween.TweenDirection.LeftRight);
		gui.m_ResultMenu = Panel(root, "ResultMenu", MenuTween.TweenDirection.LeftRight);
		gui.m_HelpMenu = Panel(root, "HelpMenu", MenuTween.TweenDirection.LeftLeft);
		gui.m_CreditsMenu = Panel(root, "CreditsMenu", MenuTween.TweenDirection.LeftLeft);
		gui.m_ModeMenu = Panel(root, "ModeMenu", MenuTween.TweenDirection.RightLeft);
		gui.m_ThemeMenu = Panel(root, "ThemeMenu", MenuTween.TweenDirection.RightLeft);
		gui.m_Logo = Panel(root, "Logo", MenuTween.TweenDirection.DownUp);

		gui.m_SoundMute = Check(gui.m_PauseMenu, "SoundOn");
		gui.m_MusicMute = Check(gui.m_PauseMenu, "MusicOn");
		gui.m_CountLabel = Widget<UILabel>(gui.m_GameMenu_1, "Count");
		gui.m_TimeLabel = Widget<UILabel>(gui.m_GameMenu_1, "Time");
		gui.m_ScoreLabel = Widget<UILabel>(gui.m_GameMenu_1, "Score");
		gui.m_ScoreInfoLabel = Widget<UILabel>(gui.m_GameMenu_1, "ScoreInfo");
		gui.m_ResultTimeLabel = Widget<UILabel>(gui.m_ResultMenu, "ResultTime");
		gui.m_ResultScoreLabel = Widget<UILabel>(gui.m_ResultMenu, "ResultScore");
		gui.m_ProgressBar = Widget<UISlider>(gui.m_GameMenu_1, "ProgressBar");
		gui.m_BonusProgressBar = Widget<UIFilledSprite>(gui.m_GameMenu_1, "BonusBar");
		gui.m_WidthScale = new[] { gui.m_ProgressBar.gameObject, gui.m_BonusProgressBar.gameObject };
		// The two bars sit side by side, 60 units either side of centre at height 200.
		gui.m_ProgressBar.transform.localPosition = new Vector3(-60, 200, 0);
		gui.m_BonusProgressBar.transform.localPosition = new Vector3(60, 200, 0);

		s_Buttons = new Dictionary<GUIController.GUIAction, GameObject>();
		// The hundreds of an action's enum value pick its panel here: an action worth 250 would
		// get its button under menus[2], the level panel, and one worth 720 under menus[7], the
		// first game panel. Index 0 is null, so only None may be below 100, and no value may reach
		// 1000.
		MenuTween[] menus = { null, gui.m_MainMenu, gui.m_LevelMenu, gui.m_CreditsMenu, gui.m_HelpMenu, gui.m_ResultMenu, gui.m_PauseMenu, gui.m_GameMenu_1, gui.m_ModeMenu, gui.m_ThemeMenu };
		foreach (GUIController.GUIAction action in Enum.GetValues(typeof(GUIController.GUIAction)))
		{
			// None has no button and no entry in s_Buttons.
			if (action == GUIController.GUIAction.None) continue;
			// The button is named after the action, the same name the host's click command parses.
			GameObject button = Child(menus[(int)action / 100].gameObject, action.ToString());
			button.AddComponent<ButtonHandler>().m_Action = action;
			button.AddComponent<UIButton>();
			button.AddComponent<ControlLook>().m_ControlType = ControlLook.ControlType.Button;
			s_Buttons[action] = button;
		}
		new GameObject("GUIController").AddComponent<GUIController>();

		Game game = new GameObject("Game").AddComponent<Game>();
		// The effect object is handed over as a prefab template through EngineLoop.ToPrefab.
		game.m_Effect = EngineLoop.ToPrefab(new GameObject("Effect"));
		game.m_Marker = Child(game.gameObject, "Marker");
		// The marker starts inactive.
		game.m_Marker.active = false;

		// The dice template is a prefab whose box collider, 0.95 per side, is what the raycast in
		// DiceInView must hit.
		GameObject dice = EngineLoop.ToPrefab(new GameObject("Dice"));
		dice.AddComponent<MeshFilter>();
		dice.AddComponent<Renderer>();
		dice.AddComponent<BoxCollider>().size = Vector3.one * 0.95f;
		dice.AddComponent<Dice>();
		new GameObject("DiceContainer").AddComponent<DiceContainer>().m_DicePrefab = dice;

		ThemeController themes = new GameObject("ThemeController").AddComponent<ThemeController>();
		// Each row gives the back, middle, front and progress colours, in that order, for the
		// theme name at the same index.
		Color[][] colors =
		{
			new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.3f, 0.45f, 0.7f), new Color(0.9f, 0.9f, 1f), new Color(1f, 0.8f, 0.2f) },
			new[] { new Color(0f, 0.3f, 0.4f), new Color(0f, 0.5f, 0.6f), new Color(0.6f, 1f, 1f), new Color(0.2f, 0.9f, 0.8f) },
			new[] { new Color(0.15f, 0.3f, 0.1f), new Color(0.3f, 0.5f, 0.2f), new Color(0.8f, 1f, 0.6f), new Color(0.9f, 0.7f, 0.3f) },
			new[] { new Color(0.5f, 0.2f, 0.1f), new Color(0.8f, 0.4f, 0.2f), new Color(1f, 0.9f, 0.6f), new Color(1f, 0.5f, 0.3f) },
			new[] { new Color(0.05f, 0.05f, 0.15f), new Color(0.2f, 0.2f, 0.35f), new Color(0.7f, 0.7f, 0.9f), new Color(0.6f, 0.4f, 1f) },
		};
		// Each theme gets two tracks named after it, such as Ocean_1 and Ocean_2, with second
		// arguments 95 and 110, the argument Sound passes as a clip's length.
		themes.m_Themes = ThemeNames.Select((name, i) => new Theme
		{
			m_ThemeName = name,
			m_BackColor = colors[i][0],
			m_MiddleColor = colors[i][1],
			m_FrontColor = colors[i][2],
			m_ProgressColor = colors[i][3],
			m_Tracks = new[] { new AudioClip(name + "_1", 95), new AudioClip(name + "_2", 110) },
		}).ToArray();
		themes.m_MenuMusic = new AudioClip("Menu", 60);
		themes.m_DiceMaterialBase = new Material { name = "Dice" };
		themes.m_BackgroundMaterialBase = new Material { name = "Background" };
		themes.m_Background = new GameObject("Background");
		themes.m_Background.AddComponent<Renderer>();

		MusicController music = new GameObject("MusicController").AddComponent<MusicController>();
		music.m_AudioSource1 = Child(music.gameObject, "MenuMusic").AddComponent<AudioSource>();
		music.m_AudioSource2 = Child(music.gameObject, "GameMusic").AddComponent<AudioSource>();

		SoundController sound = new GameObject("SoundController").AddComponent<SoundController>();
		// Each sound effect gets its own child source with a clip of the given length, such as 1.5
		// for EndGame.
		sound.m_SpawnDiceAudSrc = Sound(sound, "SpawnDice", 0.2f);
		sound.m_SelectDiceAudSrc = Sound(sound, "SelectDice", 0.2f);
		sound.m_UnSelectDiceAudSrc = Sound(sound, "UnSelectDice", 0.2f);
		sound.m_RemoveDicesAudSrc = Sound(sound, "RemoveDices", 0.5f);
		sound.m_StartGameAudSrc = Sound(sound, "StartGame", 1.0f);
		sound.m_EndGameAudSrc = Sound(sound, "EndGame", 1.5f);
		sound.m_ButtonAudSrc = Sound(sound, "Button", 0.1f);

		ArcBallCamera arcBall = new GameObject("CameraPivot").AddComponent<ArcBallCamera>();
		GameObject camera = Child(arcBall.gameObject, "Main Camera");
		camera.transform.localPosition = new Vector3(0, 0, -20);
		arcBall.m_Camera = camera.AddComponent<Camera>();

		new GameObject("JalsatoPlatform").AddComponent<JalsatoPlatform>();
		AndroidAdMob admob = new GameObject("AndroidAdMob").AddComponent<AndroidAdMob>();
		admob.adMobPublisherId = "publisher-id";
		admob.testDevices = new[] { "test-device" };
	}

	/// <summary>Clicks the button of that action, when its panel is on screen.</summary>
	public static bool Click(GUIController.GUIAction action)
	{
		// Only actions that Build gave a button are keys here.
		GameObject button = s_Buttons[action];
		// An inactive button is not clicked and no frame runs, so the caller can report it as off
		// screen.
		if (!button.active) return false;
		button.SendMessage("OnClick");
		// One frame runs so the click's effects land before the caller looks again.
		EngineLoop.Frame();
		return true;
	}

	public static void Tap(float x, float y)
	{
		Gesture.MultiTap(new Tap { pos = new Vector2(x, y), fingerCount = 1 });
		EngineLoop.Frame();
	}

	/// <summary>A drag from one point to another over ten frames.</summary>
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		// The drag starts at the first point and moves in tenths: from 0 0 to 100 50 it passes 10
		// 5, 20 10 and so on up to 100 50, with one frame after each step.
		Gesture.DraggingStart(new DragInfo { pos = new Vector2(x1, y1) });
		for (int i = 1; i <= 10; ++i)
		{
			Gesture.Dragging(new DragInfo { pos = new Vector2(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10) });
			EngineLoop.Frame();
		}
		// The end comes at the final point, with no frame after it here.
		Gesture.DraggingEnd(new DragInfo { pos = new Vector2(x2, y2) });
	}

	public static void Pinch(float magnitude)
	{
		Gesture.Pinch(new PinchInfo { magnitude = magnitude });
		EngineLoop.Frame();
	}

	/// <summary>The dice a tap can reach: picture index and the screen point to tap, by picture.</summary>
	public static List<KeyValuePair<int, Vector2>> DiceInView()
	{
		List<KeyValuePair<int, Vector2>> seen = new List<KeyValuePair<int, Vector2>>();
		foreach (Dice dice in Active<Dice>())
		{
			// A z above 0 means the dice lies in front of the camera.
			Vector3 p = Camera.main.WorldToScreenPoint(dice.transform.position);
			// Rounding gives whole pixel coordinates, the ones Show prints and a tap command can
			// take.
			Vector2 point = new Vector2((float)Math.Round(p.x), (float)Math.Round(p.y));
			RaycastHit hit;
			// A dice counts only when its point is on screen, x from 0 to width minus 1 and
			// likewise for y, and the ray through that point hits this dice's own collider first;
			// a dice hidden behind another fails the last test.
			if (p.z > 0 && point.x >= 0 && point.x < Screen.width && point.y >= 0 && point.y < Screen.height
				&& Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit) && hit.collider.gameObject == dice.gameObject)
			{
				seen.Add(new KeyValuePair<int, Vector2>(dice.diceIndex, point));
			}
		}
		// Sorted by picture index, so the output order does not depend on the order in which
		// objects are found.
		return seen.OrderBy(d => d.Key).ToList();
	}

	/// <summary>The screen as text: panels, labels, check boxes, bars, theme, dice and music.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("panels: " + string.Join(", ", Active<MenuTween>().Select(m => m.name)));
		s.AppendLine("labels: " + string.Join(", ", Active<UILabel>().Select(l => string.Format("{0} \"{1}\"", l.name, l.text))));
		s.AppendLine("checks: " + string.Join(", ", Active<CheckBox>().Select(c => c.name + (c.isChecked ? " [x]" : " [ ]"))));
		s.AppendLine("bars: " + string.Join(", ", Active<UISlider>().Select(b => string.Format("{0} {1:F2}", b.name, b.sliderValue))
			.Concat(Active<UIFilledSprite>().Select(b => string.Format("{0} {1:F2}", b.name, b.fillAmount)))));
		// The theme line names the textures of the unmarked dice material and of the background's
		// shared material, writing none when a texture is null.
		Material dice = ThemeController.instance.DiceUnMarkedMaterial;
		s.AppendLine(string.Format("theme: dice {0}, background {1}, panel {2}",
			Name(dice.mainTexture), Name(ThemeController.instance.m_Background.renderer.sharedMaterial.mainTexture), ThemeController.instance.PanelColor));
		List<KeyValuePair<int, Vector2>> inView = DiceInView();
		// The in-play count covers every Dice found, while the in-view count covers only those
		// DiceInView keeps, each listed on its own indented line.
		s.AppendLine(string.Format("dice: {0} in play, {1} in view{2}", Active<Dice>().Count(), inView.Count,
			string.Concat(inView.Select(d => string.Format("\n  picture {0} at {1} {2}", d.Key, d.Value.x, d.Value.y)))));
		// Only sources playing right now are listed; with none, the line ends after the colon.
		IEnumerable<AudioSource> music = new[] { MusicController.instance.m_AudioSource1, MusicController.instance.m_AudioSource2 }.Where(a => a.isPlaying);
		s.Append("music: " + string.Join(", ", music.Select(a => string.Format("{0} ({1})", a.clip.name, a.name))));
		return s.ToString();
	}

	static IEnumerable<T> Active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>();
	}

	static string Name(Texture texture) { return texture == null ? "none" : texture.name; }

	static T Asset<T>(string name) where T : Component
	{
		// Each asset is a fresh object turned into a prefab, carrying only the requested
		// component.
		return EngineLoop.ToPrefab(new GameObject(name)).AddComponent<T>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static MenuTween Panel(GameObject root, string name, MenuTween.TweenDirection direction)
	{
		GameObject panel = Child(root, name);
		MenuTween tween = panel.AddComponent<MenuTween>();
		tween.m_TweenDirection = direction;
		panel.AddComponent<UISlicedSprite>();
		panel.AddComponent<ControlLook>().m_ControlType = ControlLook.ControlType.Panel;
		return tween;
	}

	static T Widget<T>(MenuTween panel, string name) where T : Component
	{
		return Child(panel.gameObject, name).AddComponent<T>();
	}

	static CheckBox Check(MenuTween panel, string name)
	{
		CheckBox box = Widget<CheckBox>(panel, name);
		box.m_CheckSprite = Child(box.gameObject, "Check").AddComponent<UISprite>();
		return box;
	}

	static AudioSource Sound(SoundController sound, string name, float length)
	{
		// Each source is a child of the sound controller with a new clip named after it.
		AudioSource source = Child(sound.gameObject, name).AddComponent<AudioSource>();
		source.clip = new AudioClip(name, length);
		return source;
	}
}
