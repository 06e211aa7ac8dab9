/*
 * Sets up the game once at startup from Awake, which Unity runs before any Start. It loads saved
 * settings and pushes the mute flags to the sound and music controllers and the GUI checkboxes. It
 * picks an AdMob banner type and height from whether the device is a tablet and from the screen
 * width, and picks a graphics quality from the width. It then prepares GUI controls, reserves
 * banner space in the free version, swaps the atlas and fonts for the chosen quality and passes
 * the control sensitivity to the game. Other scripts read the results through Quality and
 * IsLowend.
 */
using UnityEngine;
/**
 * GameInit script to initializes global stuff.
 * The script detects device display resolution in Awake() and initializes lots of stuff depending
 * on the resolution and pixel density, including graphics quality and assets to use, and sets
 * control sensitivity.
 */
public class GameInit : MonoBehaviour
{
	public enum EditorResolution
	{
		iOs_320x480,
		iOs_640x960,
		iOs_640x1136,
		iOs_768x1024,
		iOs_1536x2048,
		Android_320x480,
		Android_400x800,
		Android_480x800,
		Android_480x854,
		Android_480x1024,
		Android_600x800,
		Android_600x1024,
		Android_720x1280,
		Android_768x1024,
		Android_800x1280,
		Android_1200x1920,
		Kongregate_600x600,
		VK_600x600
	};

	public enum Version
	{
		Free,			// free version
		Paid			// paid (ad free) version
	};

	public enum GraphicsQuality
	{
		High,
		Medium,
		Low
	};


	// editor testing screen resolution
	public EditorResolution m_EditorResolution;

	// free/paid version
	public Version m_Version;

	// fonts and atlases
	public UIAtlas m_Atlas;
	public UIFont m_FontBig;
	public UIFont m_FontSmall;

	// is this a debug version? used by Jalsato for leader board setup
	public bool m_Debug;

	/// <summary>
	/// Always overwritten in Awake from the screen width before LoadResources reads it.
	/// </summary>
	private GraphicsQuality m_Quality = GraphicsQuality.Medium;	// default graphics quality

	// editor test screen resolution
	public int m_TestScreenWidth = 320;
	public int m_TestScreenHeight = 480;

	// is device lowend?
	private bool m_Lowend;
	// height of AdMob banner on different devices
	private float m_AdBannerHeight;

#region SINGLETON
	
	private static GameInit m_GameInit = null;
	public static GameInit instance
	{
		get
		{
			if (m_GameInit == null)
			{
				m_GameInit = FindObjectOfType( typeof(GameInit) ) as GameInit;
			}
			
			return m_GameInit;
		}
	}
	
#endregion


	/// <summary>
	/// Order matters here. Settings load first so the mute flags come from the file, and m_Quality
	/// is set before LoadResources builds asset names from it.
	/// </summary>
	void Awake()
	{
		float sensitivity = 0.0f;
		bool disableshadows = false;

		// load game settings
		GameSettings.instance.Load();
		SoundController.instance.mute = GameSettings.instance.m_XmlSettings.m_MuteSound;
		// The checkbox gets the negation of the saved mute flag, so checked means sound is on.
		GameGUI.instance.MuteSound( !GameSettings.instance.m_XmlSettings.m_MuteSound );
		MusicController.instance.mute = GameSettings.instance.m_XmlSettings.m_MuteMusic;
		GameGUI.instance.MuteMusic( !GameSettings.instance.m_XmlSettings.m_MuteMusic );

		// init banner ad sizes
		// don't really know what the final sizes should be scaled to (in pixels), adType probably has some effect
		if( IsAndroidTablet() )
		{
			Debug.Log( "Running on Tablet" );
			if( Screen.width >= 728 )
			{
				Debug.Log( "Using banner size 728x90" );
				AndroidAdMob.instance.adType = AdMobAndroidAd.BANNER_728x90;
				// The banner's pixel height is converted to a 480-unit screen height. On a
				// 1280-high screen a 90-pixel banner gives 90*480/1280 = 33.75 units.
				m_AdBannerHeight = 90.0f*(480.0f/Screen.height);
			}
			else if( Screen.width >= 468 )
			{
				Debug.Log( "Using banner size 468x60" );
				AndroidAdMob.instance.adType = AdMobAndroidAd.BANNER_468x60;
				m_AdBannerHeight = 60.0f*(480.0f/Screen.height);
			}
			else
			{
				Debug.Log( "Using banner size 320x50" );
				AndroidAdMob.instance.adType = AdMobAndroidAd.BANNER_320x50;
				m_AdBannerHeight = 50.0f*(480.0f/Screen.height);
			}
		}
		else
		{
			Debug.Log( "Running on Phone" );
			if( Screen.width >= 640 )
			{
				Debug.Log( "Using banner size 640x100" );
				AndroidAdMob.instance.adType = AdMobAndroidAd.BANNER_320x50;
				m_AdBannerHeight = 100.0f*(480.0f/Screen.height);
			}
			else
			{
				Debug.Log( "Using banner size 320x50" );
				AndroidAdMob.instance.adType = AdMobAndroidAd.BANNER_320x50;
				m_AdBannerHeight = 50.0f*(480.0f/Screen.height);
			}
		}

		// set graphics quality
		if( Screen.width >= 1200 )
		{
			m_Quality = GraphicsQuality.High;
			sensitivity = 1.0f;
			disableshadows = true;
			m_Lowend = false;
		}
		else if( Screen.width >= 600 )
		{
			m_Quality = GraphicsQuality.Medium;
			sensitivity = 1.0f;
			disableshadows = true;
			m_Lowend = false;
		}
		else
		{
			m_Quality = GraphicsQuality.Low;
			sensitivity = 1.0f;
			disableshadows = false;
			m_Lowend = true;
		}
		

		// init gui scripts
		GameGUI.instance.InitControls();

		// init AdMobAndroid banner space if needed
		if( m_Version == Version.Free )
		{
			Debug.Log( "Screen width: " + Screen.width );
			Debug.Log( "Screen height: " + Screen.height );

			Debug.Log( "InitAdSpace height = " + m_AdBannerHeight );
			GameGUI.instance.InitAdSpace( m_AdBannerHeight );
		}

		LoadResources();

		// In the High and Medium bands, applies quality level index 1 with expensive changes
		// allowed.
		if( disableshadows )
		{
			QualitySettings.SetQualityLevel( 1, true );
		}

		Game.instance.SetSensitivity(sensitivity);
	}
	
	/// <summary>
	/// Loads the LD, MD or HD variant of the GUI atlas and both fonts from Resources. Each is set
	/// as the replacement of its reference asset, so widgets that use the reference switch to it;
	/// for Medium the atlas path is Atlases/MahJah_GUI_Atlas_MD. Unloading afterwards frees
	/// variants no longer referenced.
	/// </summary>
	private void LoadResources()
	{
		// load assets for specific quality
		
		string suffix = string.Empty;
		
		switch( m_Quality )
		{
			case GraphicsQuality.Low:
				suffix = "LD";
				break;
			case GraphicsQuality.Medium:
				suffix = "MD";
				break;
			case GraphicsQuality.High:
				suffix = "HD";
				break;
		}
		
		m_Atlas.replacement = Resources.Load( string.Format( "Atlases/MahJah_GUI_Atlas_{0}", suffix ), typeof(UIAtlas) ) as UIAtlas;
		m_FontBig.replacement = Resources.Load( string.Format( "Fonts/Font_Big_{0}", suffix ), typeof(UIFont) ) as UIFont;
		m_FontSmall.replacement = Resources.Load( string.Format( "Fonts/Font_Small_{0}", suffix ), typeof(UIFont) ) as UIFont;
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Screen size in inches is pixels divided by dpi, and a diagonal over 6 inches counts as a
	/// tablet. An 800x1280 screen at 213 dpi is 3.76 by 6.01 inches, a diagonal of about 7.09, so
	/// it is a tablet. A dpi of 0 means unknown and is treated as a phone.
	/// </summary>
	private bool IsAndroidTablet()
	{
		if( Screen.dpi == 0.0f )
		{
			return false;
		}

		// http://stackoverflow.com/questions/6370690/media-queries-how-to-target-desktop-tablet-and-mobile

		float size_x = Screen.width/Screen.dpi;
		float size_y = Screen.height/Screen.dpi;
		float diagonal = Mathf.Sqrt( size_x*size_x + size_y*size_y );
		if( diagonal > 6.0f )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// True only in the Low band, below 600 pixels wide.
	/// </summary>
	public bool IsLowend
	{
		get
		{
			return m_Lowend;
		}
	}

	public GraphicsQuality Quality
	{
		get
		{
			return m_Quality;
		}
	}

}
