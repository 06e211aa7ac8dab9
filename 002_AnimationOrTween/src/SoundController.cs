/*
 * Plays game sound effects, each from its own AudioSource set in the inspector, through an
 * instance found in the scene on first use. The spawn sound loops between StartSpawn and EndSpawn.
 * The mute property sets all seven volumes to 0, and unmuting sets them to 1, replacing any other
 * volume set in the editor.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
	public AudioSource m_SpawnDiceAudSrc;
	public AudioSource m_SelectDiceAudSrc;
	public AudioSource m_UnSelectDiceAudSrc;
	public AudioSource m_RemoveDicesAudSrc;
	public AudioSource m_StartGameAudSrc;
	public AudioSource m_EndGameAudSrc;
	public AudioSource m_ButtonAudSrc;
	
	bool m_Mute = false;
	
	static SoundController m_SoundController = null;
	public static SoundController instance
	{
		get
		{
			if( m_SoundController == null )
				m_SoundController = (SoundController)FindObjectOfType(typeof(SoundController));
				
			return m_SoundController;
		}
	}
	
	/// <summary>
	/// Static, unlike the other play methods, yet all of them route through instance.
	/// </summary>
	public static void SelectDice()
	{
		instance.m_SelectDiceAudSrc.Play();
	}
	
	public static void UnSelectDice()
	{
		instance.m_UnSelectDiceAudSrc.Play();
	}
	
	public void RemoveDices()
	{
		instance.m_RemoveDicesAudSrc.Play();
	}
	
	public void StartSpawn()
	{
		instance.m_SpawnDiceAudSrc.loop = true;
		instance.m_SpawnDiceAudSrc.Play();
	}
	
	public void EndSpawn()
	{
		// Playback is not stopped; clearing the loop lets the current pass finish.
		instance.m_SpawnDiceAudSrc.loop = false;
	}
	
	public void StartGame()
	{
		instance.m_StartGameAudSrc.Play();
	}
	
	public void EndGame()
	{
		instance.m_EndGameAudSrc.Play();
	}
	
	public void Button()
	{
		instance.m_ButtonAudSrc.Play();			
	}
	
	public bool mute
	{
		get
		{
			return m_Mute;
		}
		
		set
		{
			// Muting only zeroes volumes. Sources keep playing silently, and setting the same
			// value does nothing.
			if(	m_Mute != value )
			{
				m_Mute = value;
				
				if( m_Mute )
				{
					m_SpawnDiceAudSrc.volume = 0;
					m_SelectDiceAudSrc.volume = 0;
					m_UnSelectDiceAudSrc.volume = 0;
					m_RemoveDicesAudSrc.volume = 0;
					m_StartGameAudSrc.volume = 0;
					m_EndGameAudSrc.volume = 0;
					m_ButtonAudSrc.volume = 0;
				}
				else
				{
					m_SpawnDiceAudSrc.volume = 1;
					m_SelectDiceAudSrc.volume = 1;
					m_UnSelectDiceAudSrc.volume = 1;
					m_RemoveDicesAudSrc.volume = 1;
					m_StartGameAudSrc.volume = 1;
					m_EndGameAudSrc.volume = 1;
					m_ButtonAudSrc.volume = 1;					
				}
			}
		}
	}
}
