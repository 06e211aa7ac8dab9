/*
 * Drives which menu panel is on screen and keeps the in-game labels and bars up to date. SetState
 * hides the panel of the old state and shows the panel of the new one through MenuTween. The logo
 * is shown or hidden only when its visibility actually changes. The game feeds fresh values
 * through the Set and Show methods, and most of them cache the last shown values so a label is
 * rebuilt only on a change. GameInit must call InitControls before UpdateColors is used, and in
 * the free version it calls InitAdSpace to push the banner-related game panels down.
 */
using UnityEngine;
/**
 * Main GUI Controller
 */
public class GameGUI : MonoBehaviour
{
	public enum State
	{
		Undefined,
		MainMenu,
		LevelMenu,
		GameMenu,
		PauseMenu,
		ResultMenu,
		HelpMenu,
		CreditsMenu,
		ModeMenu,
		ThemeMenu
	};

	// tween menu holders
	public MenuTween m_MainMenu;
	public MenuTween m_LevelMenu;
	public MenuTween m_GameMenu_1;					// game menu 1, contains controls for game
	public MenuTween m_GameMenu_2;					// game menu 2, optional, contains controls for banner ad (android/iOS)
	public MenuTween m_GameMenu_3;					// game menu 3, optional, contains controls for free version
	public MenuTween m_PauseMenu;
	public MenuTween m_ResultMenu;
	public MenuTween m_HelpMenu;
	public MenuTween m_CreditsMenu;
	public MenuTween m_ModeMenu;
	public MenuTween m_ThemeMenu;

	// logo tween
	public MenuTween m_Logo;

	// checkbox controls for sound/music
	public CheckBox m_SoundMute;
	public CheckBox m_MusicMute;

	// labels
	public UILabel m_CountLabel;					// painted/total dices label displayed in game console
	public UILabel m_TimeLabel;						// time display label
	public UILabel m_ScoreLabel;					// score display label

	public UILabel m_ResultTimeLabel;
	public UILabel m_ResultScoreLabel;

	public UILabel m_ScoreInfoLabel;				// "98 + 30 Bonus + 20 Combo"

	// slider for painted/total dice count
	public UISlider m_ProgressBar;

	/// <summary>
	/// Fill amount expected in 0..1; SetBonusProgressBar writes it directly without clamping.
	/// </summary>
	public UIFilledSprite m_BonusProgressBar;

	/// <summary>
	/// Start scales their x position and x scale by how much wider or narrower the screen is than
	/// 2:3.
	/// </summary>
	public GameObject[] m_WidthScale;				// holds objects that needs to be width scale for wide screens
	

	/// <summary>
	/// Starts as Undefined, the enum's default, so the first SetState call has no panel to hide.
	/// </summary>
	private State m_State;							// current menu state
	/// <summary>
	/// Seconds since ShowScoreInfo last reset it; drives the hold-then-fade of the score info
	/// label.
	/// </summary>
	private float m_ScoreInfoTimer;

	/// <summary>
	/// The -1 starting values match no real count, score or time, so the first Set call always
	/// writes its label.
	/// </summary>
	private int m_Score = -1;						// current score displayed
	private int m_RemovedDiceCount = -1;
	private int m_TotalDiceCount = -1;
	private int m_TimeSeconds = -1;
	private int m_TimeMinutes = -1;
	private int m_TimeHours = -1;

	private bool m_LogoVisible;						// is the logo visible?
	private ControlLook[] m_Controls;				// array of ControlLook controls to update as theme chnage


#region SINGLETON
	
	/// <summary>
	/// Found by a scene search on first access and then cached; stays null while no GameGUI exists
	/// in the scene.
	/// </summary>
	private static GameGUI m_GameGUI = null;
	public static GameGUI instance
	{
		get
		{
			if (m_GameGUI == null)
			{
				m_GameGUI = FindObjectOfType( typeof(GameGUI) ) as GameGUI;
			}
			
			return m_GameGUI;
		}
	}
	
#endregion


	void Start()
	{
		SetState( State.MainMenu );


		// width scale
		float def = 2f/3f;
		// The layout is built for a 2:3 portrait screen such as 320x480. A 640x1136 screen has
		// aspect 0.563, so newval is 0.845 and each object's x position and x scale shrink by that
		// factor. A 768x1024 screen gives 1.125 and widens them.
		float aspect = ((float)Screen.width)/((float)Screen.height);
		float newval = aspect / def;

		for( int i = 0; i < m_WidthScale.Length; ++i )
		{
			Vector3 val = m_WidthScale[i].transform.localPosition;
			m_WidthScale[i].transform.localPosition = new Vector3( val.x * newval, val.y, val.z );

			val = m_WidthScale[i].transform.localScale;
			m_WidthScale[i].transform.localScale = new Vector3( val.x * newval, val.y, val.z );
		}
	}
	
	void Update()
	{
		// The score info fade only advances while the game menu is active, so its timer pauses in
		// other menus.
		if( m_State == State.GameMenu )
		{
			UpdateScoreInfoLabel();
		}
	}

	private void UpdateScoreInfoLabel()
	{
		if( m_ScoreInfoLabel.gameObject.active )
		{
			// Keeps the label fully opaque for 1 second, then fades alpha from 1 to 0 over the
			// next half second, then deactivates it. At 1.25 s the alpha is 1-2*0.25 = 0.5.
			// ShowScoreInfo restarts the cycle.
			if( m_ScoreInfoTimer < 1.0f )							// 0.0f - 1.0f
			{
				// do nothing
			}
			else if( m_ScoreInfoTimer < 1.5f )						// 1.0f - 1.5f
			{
				// fade
				m_ScoreInfoLabel.color = new Color( 1,1,1, 1-2*(m_ScoreInfoTimer-1.0f) );
			}
			else
			{
				m_ScoreInfoLabel.gameObject.active = false;
			}

			m_ScoreInfoTimer += Time.deltaTime;
		}
	}


	/// <summary>
	/// Runs the exit step for the current state and then the entry step for the new one. Setting
	/// the same state again hides and reshows its panel. The game view uses three panels together
	/// and hides the logo, while every other state shows it.
	/// </summary>
	public void SetState( State newstate )
	{
		// exit current state
		switch( m_State )
		{
			case State.MainMenu:
				m_MainMenu.Hide();
				break;
			case State.LevelMenu:
				m_LevelMenu.Hide();
				break;
			case State.GameMenu:
				m_GameMenu_1.Hide();
				m_GameMenu_2.Hide();
				m_GameMenu_3.Hide();
				break;
			case State.PauseMenu:
				m_PauseMenu.Hide();
				break;
			case State.ResultMenu:
				m_ResultMenu.Hide();
				break;
			case State.HelpMenu:
				m_HelpMenu.Hide();
				break;
			case State.CreditsMenu:
				m_CreditsMenu.Hide();
				break;
			case State.ModeMenu:
				m_ModeMenu.Hide();
				break;
			case State.ThemeMenu:
				m_ThemeMenu.Hide();
				break;
		}

		// Assigned between the two switches so the first acts on the old state and the second on
		// the new one.
		m_State = newstate;
		
		// enter next state
		switch( m_State )
		{
			case State.MainMenu:
				ShowLogo();
				m_MainMenu.Show();
				break;
			case State.LevelMenu:
				ShowLogo();
				m_LevelMenu.Show();
				break;
			case State.GameMenu:
				HideLogo();
				m_GameMenu_1.Show();
				m_GameMenu_2.Show();
				m_GameMenu_3.Show();
				break;
			case State.PauseMenu:
				ShowLogo();
				m_PauseMenu.Show();
				break;
			case State.ResultMenu:
				ShowLogo();
				m_ResultMenu.Show();
				break;
			case State.HelpMenu:
				ShowLogo();
				m_HelpMenu.Show();
				break;
			case State.CreditsMenu:
				ShowLogo();
				m_CreditsMenu.Show();
				break;
			case State.ModeMenu:
				ShowLogo();
				m_ModeMenu.Show();
				break;
			case State.ThemeMenu:
				ShowLogo();
				m_ThemeMenu.Show();
				break;
		}
	}

	/// <summary>
	/// The flag keeps the logo tween from restarting when moving between two menus that both show
	/// the logo.
	/// </summary>
	private void ShowLogo()
	{
		if( !m_LogoVisible )
		{
			m_LogoVisible = true;
			m_Logo.Show();
		}
	}

	private void HideLogo()
	{
		if( m_LogoVisible )
		{
			m_LogoVisible = false;
			m_Logo.Hide();
		}
	}
	
	/// <summary>
	/// Only sets the checkbox; the mute itself is applied to the sound controller elsewhere.
	/// GameInit passes the negated saved mute flag, so a checked box means sound is on.
	/// </summary>
	public void MuteSound( bool mute )
	{
		m_GameGUI.m_SoundMute.isChecked = mute;
	}
	
	public void MuteMusic( bool mute )
	{
		m_GameGUI.m_MusicMute.isChecked = mute;
	}

	/// <summary>
	/// rdc is the removed count and tdc the total. For example, 30 and 144 show "30 / 144" with the
	/// bar at 30/144 = 0.21.
	/// </summary>
	public void SetDiceCount( int rdc, int tdc )
	{
		if( m_RemovedDiceCount != rdc || m_TotalDiceCount != tdc )
		{
			m_RemovedDiceCount = rdc;
			m_TotalDiceCount = tdc;

			m_CountLabel.text = string.Format( "{0} / {1}", m_RemovedDiceCount, m_TotalDiceCount );
		
			// A zero total would divide by zero (0/0 gives NaN), so the bar is emptied instead.
			if( tdc == 0 )
			{
				m_ProgressBar.sliderValue = 0.0f;
			}
			else
			{
				m_ProgressBar.sliderValue = (float)rdc/(float)tdc;
			}
		}
	}

	public void SetScore( int score )
	{
		if( m_Score != score )
		{
			m_Score = score;
			m_ScoreLabel.text = string.Format( "{0}", m_Score );
		}
	}

	public void HideScoreInfo()
	{
		m_ScoreInfoLabel.gameObject.active = false;
	}

	/// <summary>
	/// Builds an NGUI colour-tagged string where [RRGGBB] starts a colour and [-] ends it. The base
	/// score is always shown and each extra only when positive, so 98, 30, 0, 0 gives "98 + 30".
	/// The label is then reset to opaque white and the fade timer restarted.
	/// </summary>
	public void ShowScoreInfo( int base_score, int bonus_score, int combo_score, int pro_score )
	{
		string s = string.Empty;

		s += string.Format( "[00FF00]{0}[-]", base_score );

		if( bonus_score > 0 )
		{
			s += string.Format( " + [FFFF00]{0}[-]", bonus_score );
		}

		if( combo_score > 0 )
		{
			s += string.Format( " + [00FF00]{0}[-]", combo_score );
		}

		if( pro_score > 0 )
		{
			s += string.Format( " + [00FFFF]{0}[-]", pro_score );
		}
		
		m_ScoreInfoLabel.text = s;
		m_ScoreInfoLabel.color = Color.white;
		m_ScoreInfoLabel.gameObject.active = true;

		m_ScoreInfoTimer = 0.0f;
	}

	public void SetBonusProgressBar( float val )
	{
		m_BonusProgressBar.fillAmount = val;
	}

	/// <summary>
	/// Casting to int drops the fraction, so 3725.6 seconds splits into 1 h, 2 min and 5 s and
	/// shows "1:02:05". A time of 65 shows "1:05" and 9 shows "9". In mode 1 the step index comes
	/// first, as "(3) 1:05".
	/// </summary>
	public void SetTime( int modeindex, int stepindex, float time )
	{
		// split into hours, minutes and seconds
		int hours = (int)time/3600;
		int minutes = ((int)time - hours*3600)/60;
		int seconds = (int)time - minutes*60 - hours*3600;
		
		// Only the time parts are compared, so the label is rebuilt at most once per whole second.
		// A new stepindex with an unchanged time shows up at the next second.
		if( m_TimeHours != hours || m_TimeSeconds != seconds || m_TimeMinutes != minutes )
		{
			m_TimeHours = hours;
			m_TimeMinutes = minutes;
			m_TimeSeconds = seconds;
			
			string s = string.Empty;

			if( modeindex == 1 )
			{
				s += string.Format( "({0}) ", stepindex );
			}
			
			if( m_TimeHours > 0 )
			{
				s += string.Format( "{0}:{1:00}:{2:00}", m_TimeHours, m_TimeMinutes, m_TimeSeconds );
			}
			else if( m_TimeMinutes > 0 )
			{
				s += string.Format( "{0}:{1:00}", m_TimeMinutes, m_TimeSeconds );
			}
			else
			{
				s += string.Format( "{0}", m_TimeSeconds );
			}
			
			m_TimeLabel.text = s;
		}
	}
	
	/// <summary>
	/// Uses the same formatting as SetTime but has no cache, so it always rewrites the result
	/// label.
	/// </summary>
	public void SetResultTime( int modeindex, int stepindex, float time )
	{
		// split into hours, minutes and seconds
		int hours = (int)time/3600;
		int minutes = ((int)time - hours*3600)/60;
		int seconds = (int)time - minutes*60 - hours*3600;

		string s = string.Empty;

		if( modeindex == 1 )
		{
			s += string.Format( "({0}) ", stepindex );
		}

		if( hours > 0 )
		{
			s += string.Format( "{0}:{1:00}:{2:00}", hours, minutes, seconds );
		}
		else if( minutes > 0 )
		{
			s += string.Format( "{0}:{1:00}", minutes, seconds );
		}
		else
		{
			s += string.Format( "{0}", seconds );
		}
		
		m_ResultTimeLabel.text = s;
	}
	
	public void SetResultScore( int score )
	{
		m_ResultScoreLabel.text = string.Format( "{0}", score );
	}

	/// <summary>
	/// Captures the ControlLook objects found at the moment of this call. UpdateColors walks this
	/// array, so InitControls must run first, and controls created later are not included.
	/// </summary>
	public void InitControls()
	{
		m_Controls = FindObjectsOfType(typeof(ControlLook)) as ControlLook[];
	}

	/// <summary>
	/// Moves the banner and free-version panels down by the banner height that GameInit computed in
	/// UI units.
	/// </summary>
	public void InitAdSpace( float bannerheight )
	{
		m_GameMenu_2.transform.localPosition = new Vector3( 0, -bannerheight, 0 );
		m_GameMenu_3.transform.localPosition = new Vector3( 0, -bannerheight, 0 );
	}

	public void UpdateColors()
	{
		for( int i = 0; i < m_Controls.Length; ++i )
		{
			m_Controls[i].UpdateColors();
		}
	}

}
