/*
 * Applies a theme chosen by index. It loads dice and background textures for the current graphics
 * quality, derives UI colors from the theme, and then tells the GUI, the dice container and the
 * music controller to refresh. Awake clones the base materials, so texture swaps touch only these
 * copies, then loads the theme index stored in GameSettings. Theme is per-theme data edited in the
 * inspector, and its name forms part of the resource paths.
 */
using UnityEngine;
using System;

[Serializable]
public class Theme
{
	public string m_ThemeName;
	public Color m_BackColor = Color.white;
	public Color m_MiddleColor = Color.white;
	public Color m_FrontColor = Color.white;
	public Color m_ProgressColor = Color.white;
	public AudioClip[] m_Tracks;
}

public class ThemeController : MonoBehaviour 
{
	Material m_DiceUnMarkedMaterial;
	Material m_DiceMarkedMaterial;
	Material m_BackgroundMaterial;
	
	public Material m_DiceMaterialBase;
	public Material m_BackgroundMaterialBase;
	
	public GameObject m_Background;
		
	public Theme[] m_Themes;
	public AudioClip m_MenuMusic;
	
	/// <summary>
	/// -1 so the first LoadTheme call always applies, even for index 0.
	/// </summary>
	int m_ThemeIndex = -1;
	Color m_PanelColor = Color.white;
	Color m_SubPanelColor  = Color.white;
	Color m_ControlColor = Color.white;
	Color m_ProgressColor = Color.white;
	
	Color m_ButtonColor = Color.white;
	Color m_ButtonPressedColor = Color.white;
	Color m_ButtonHoverColor = Color.white;
	
	static ThemeController m_ThemeController = null;
	public static ThemeController instance
	{
		get
		{
			if( m_ThemeController == null )
				m_ThemeController = (ThemeController)FindObjectOfType(typeof(ThemeController));
				
			return m_ThemeController;
		}
	}
	
	void Awake()
	{
		// init material
		m_DiceUnMarkedMaterial = new Material(m_DiceMaterialBase);
		m_DiceMarkedMaterial = new Material(m_DiceMaterialBase);
		m_BackgroundMaterial = new Material(m_BackgroundMaterialBase);
		
		// Awake relies on GameSettings, GameInit, GameGUI, DiceContainer and MusicController
		// instances being present in the scene.
		LoadTheme(GameSettings.instance.m_XmlSettings.m_ThemeIndex);
	}
	
	public void LoadTheme(int themeindex)
	{			
		// Loading the index already applied does nothing, so no textures are reloaded.
		if( m_ThemeIndex != themeindex )
		{
			// set theme
			m_ThemeIndex = themeindex;
			
			string Resolution = String.Empty;
			
			switch(GameInit.instance.Quality)
			{
				case GameInit.GraphicsQuality.Low:
					Resolution = "LD";
					break;
				case GameInit.GraphicsQuality.Medium:
					Resolution = "MD";
					break;
				case GameInit.GraphicsQuality.High:
					Resolution = "HD";
					break;
			}
			
			// For theme name Wood at High quality, this loads "Dices/Dices_Wood_HD".
			Texture DiceTexture = (Texture)Resources.Load(string.Format("Dices/Dices_{0}_{1}", m_Themes[m_ThemeIndex].m_ThemeName, Resolution), typeof(Texture));
			Texture DiceMarkedTexture = (Texture)Resources.Load(string.Format("Dices/Dices_{0}_Marked_{1}", m_Themes[m_ThemeIndex].m_ThemeName, Resolution), typeof(Texture));
			Texture BackgroundTexture = (Texture)Resources.Load(string.Format("Backgrounds/Background_{0}_{1}", m_Themes[m_ThemeIndex].m_ThemeName, Resolution), typeof(Texture));
			
			// update colors
			m_PanelColor = m_Themes[m_ThemeIndex].m_BackColor;
			// Panels take the back color and sub panels take the middle color.
			m_SubPanelColor = m_Themes[m_ThemeIndex].m_MiddleColor;				
			
			m_ControlColor = m_Themes[m_ThemeIndex].m_BackColor;
			m_ProgressColor = m_Themes[m_ThemeIndex].m_ProgressColor;				
			
			// Buttons use the middle color at rest and the front color for both pressed and hover.
			// All colors are set before the GUI update call below.
			m_ButtonColor = m_Themes[m_ThemeIndex].m_MiddleColor;
			m_ButtonPressedColor = m_Themes[m_ThemeIndex].m_FrontColor;
			m_ButtonHoverColor = m_Themes[m_ThemeIndex].m_FrontColor;
			
			// update menu
			GameGUI.instance.UpdateColors();
			
			// update dices material
			m_DiceUnMarkedMaterial.mainTexture = DiceTexture;
			m_DiceMarkedMaterial.mainTexture = DiceMarkedTexture;
			
			// update Background material
			m_BackgroundMaterial.mainTexture = BackgroundTexture;
			// The background gets the cloned material, so the base material asset keeps its own
			// texture.
			m_Background.renderer.sharedMaterial = m_BackgroundMaterial;
	
			// update dices container
			DiceContainer.instance.UpdateMaterials();
			
			// change tracks
			MusicController.instance.UpdateTracks();
		}
	}
	
	public Material DiceUnMarkedMaterial
	{
		get { return m_DiceUnMarkedMaterial; }		
	}

	public Material DiceMarkedMaterial
	{
		get { return m_DiceMarkedMaterial; }		
	}
	
	public Color PanelColor
	{
		get { return m_PanelColor; }		
	}
	
	public Color SubPanelColor
	{
		get { return m_SubPanelColor; }		
	}

	public Color ControlColor
	{
		get { return m_ControlColor; }		
	}
	
	public Color ProgressColor
	{
		get { return m_ProgressColor; }		
	}
	
	public Color ButtonColor
	{
		get { return m_ButtonColor; }		
	}
	
	public Color ButtonPressedColor
	{
		get { return m_ButtonPressedColor; }		
	}
	
	public Color ButtonHoverColor
	{
		get { return m_ButtonHoverColor; }		
	}

	public AudioClip[] GameMusic
	{
		get 
		{ 
			// Valid only after LoadTheme has set m_ThemeIndex. MusicController.UpdateTracks reads
			// this at the end of LoadTheme, after the index is set.
			return m_Themes[m_ThemeIndex].m_Tracks; 
		}		
	}

	public AudioClip MenuMusic
	{
		get { return m_MenuMusic; }		
	}
}
