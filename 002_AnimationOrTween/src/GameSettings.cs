/*
 * Keeps the player's sound, music and theme choices in memory and persists them as one XML file,
 * Settings.xml, in the app's persistent data folder. Load replaces m_XmlSettings with the file
 * contents, and Save writes the current values back, which also happens on application quit.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
/**
 * Game Settings
 * Holds and stores information like sound settings and theme, all in a single XML  file.
 * Ideally should replace PlayerPrefs for saving as much information as possible, as they are limited.
 */
public class GameSettings : MonoBehaviour
{
	// holds data that will be saved to / loaded from XML file
	[System.Serializable]
	[XmlRoot("Settings")]
	public class XmlSettings
	{
		/// <summary>
		/// Each field is written as an attribute of the Settings root element, so the file holds a
		/// single element.
		/// </summary>
		[XmlAttribute("MuteSound")]
		public bool m_MuteSound;
		[XmlAttribute("MuteMusic")]
		public bool m_MuteMusic;
		[XmlAttribute("ThemeIndex")]
		public int m_ThemeIndex;
	};

	/// <summary>
	/// Without a loaded file the values are false, false and 0, meaning sound and music unmuted and
	/// theme 0.
	/// </summary>
	public XmlSettings m_XmlSettings = new XmlSettings();

	private void OnApplicationQuit()
	{
		Save();
	}
	
	private void OnApplicationPause()
	{
	}

	/**
	 * Saves the XML data
	 */
	public bool Save()
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(XmlSettings));
			// FileMode.Create overwrites any earlier file, so each save holds only the latest
			// values.
			using (FileStream fileStream = new FileStream(Application.persistentDataPath+"/Settings.xml", FileMode.Create))
				serializer.Serialize( fileStream, m_XmlSettings );
		}
		catch(System.Exception exc)
		{
			Debug.Log(exc);
			return false;
		}
		
		return true;
	}
	
	/**
	 * Loads the XML data
	 */
	public bool Load()
	{
		// Any failure, including a missing file on first run, is logged and returns false, leaving
		// m_XmlSettings as it was.
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(XmlSettings));
			using (FileStream   fileStream = new FileStream(Application.persistentDataPath+"/Settings.xml", FileMode.Open))
				m_XmlSettings = (XmlSettings)serializer.Deserialize(fileStream);
		}
		catch(System.Exception exc)
		{
			Debug.Log(exc);
			return false;
		}
		
		return true;
	}

#region SINGLETON
	
	private static GameSettings m_GameSettings = null;
	public static GameSettings instance
	{
		get
		{
			if (m_GameSettings == null)
			{
				m_GameSettings = FindObjectOfType( typeof(GameSettings) ) as GameSettings;
			}
			
			return m_GameSettings;
		}
	}
	
#endregion

}
