/*
 * Crossfades between two audio sources: source 1 plays the single menu track and source 2 cycles
 * through the current theme's game tracks. PlayMenuMusic and PlayGameMusic start a fade, and
 * Update then ramps both volumes over m_FadeTime before settling in Playing1 or Playing2.
 * UpdateTracks pulls the clips from ThemeController and must run before game tracks can be picked,
 * because m_ThemeTracks stays null until it does. While the application is paused or muted, Update
 * does nothing, so fades and track changes freeze.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	public AudioSource m_AudioSource1 = null;
	public AudioSource m_AudioSource2 = null;

	[SerializeField] float m_FadeTime = 0.5f;
	public float m_MusicVolume = 0.5f;
	
	bool m_ApplicationPause = false;
	bool m_Mute = false;
	/// <summary>
	/// Starts at -1 so the first GetNextTrack call moves it to index 0.
	/// </summary>
	int m_TrackIndex = -1;	
	float m_FadeTimer;
	AudioClip[] m_ThemeTracks;
	AudioClip m_MenuTrack;
	State m_State = State.Idle;
		
	enum State
	{
		Idle,	
		Playing1,
		Playing2,
		Fade12,
		Fade21
	};
		
	static MusicController m_MusicController = null;
	public static MusicController instance
	{
		get
		{
			if( m_MusicController == null )			
				m_MusicController = (MusicController)FindObjectOfType(typeof(MusicController));
				
			return m_MusicController;
		}
	}
	
	void Awake()
	{
		m_AudioSource1.volume = m_MusicVolume;
		m_AudioSource2.volume = m_MusicVolume;
	}
	
	void Update() 
	{	
		if( !m_ApplicationPause && !m_Mute )
		{
			// Fraction of the fade done. With m_FadeTime 0.5 and m_MusicVolume 0.5, after 0.25 s
			// Alpha is 0.5 and each source plays at 0.25.
			float Alpha = 0; 
			
			switch( m_State )
			{
				// PlayMenuMusic is retried every frame until source 1 has a clip, which moves the
				// state to Fade21.
				case State.Idle:
				{						
					PlayMenuMusic();				
				}
				break;
			
				case State.Fade12:
				{
					m_FadeTimer += Time.deltaTime;
					Alpha = m_FadeTimer / m_FadeTime;
						
					m_AudioSource1.volume = m_MusicVolume * (1 - Alpha);
					m_AudioSource2.volume = m_MusicVolume * Alpha;
					
					// Alpha can pass 1 on the last frame, so the volumes are set to their exact
					// end values here.
					if (Alpha >= 1)
					{	
						m_AudioSource1.Pause();
						m_AudioSource1.volume = 0;
						m_AudioSource2.volume = m_MusicVolume;
							
						m_State = State.Playing2;
					}		
				}
				break;

				case State.Fade21:
				{
					m_FadeTimer += Time.deltaTime;
					Alpha = m_FadeTimer / m_FadeTime;
						
					m_AudioSource1.volume = m_MusicVolume * Alpha;
					m_AudioSource2.volume = m_MusicVolume * (1 - Alpha);
					
					if (Alpha >= 1)
					{	
						m_AudioSource2.Pause();
						m_AudioSource2.volume = 0;
						m_AudioSource1.volume = m_MusicVolume;
							
						m_State = State.Playing1;
					}					
				}
				break;
				
				// The menu clip is restarted whenever it stops, so it loops.
				case State.Playing1:
				{				
					if( !m_AudioSource1.isPlaying )
						m_AudioSource1.Play();	
				}
				break;

				case State.Playing2:
				{				
					// When a game track ends, the next theme track is started on the same source.
					if( !m_AudioSource2.isPlaying )					
						PlayNext();				
				}
				break;
			}		
		}
	}

	void PlayNext()
	{
		m_AudioSource2.clip = GetNextTrack();		
		m_AudioSource2.Play();
	}

	void OnApplicationPause(bool pause) 
	{
		m_ApplicationPause = pause;
	}

	public void PlayMenuMusic()
	{
		// A muted call is ignored and leaves the state unchanged.
		if( m_Mute ) return;
		if( m_AudioSource1.clip == null ) return;
				
		m_AudioSource1.Play();
		m_FadeTimer = 0;
		m_State = State.Fade21;		
	}

	public void PlayGameMusic()
	{
		if( m_Mute ) return;
		if( m_AudioSource2.clip == null ) return;
				
		m_AudioSource2.Play();
		m_FadeTimer = 0;
		m_State = State.Fade12;
	}
	
	public bool mute
	{
		get
		{
			return m_Mute;
		}
		
		set
		{
			// Setting the same value does nothing. Unmuting skips any fade in progress and jumps
			// straight to full volume on the fade's target source. An Idle state stays Idle.
			if(	m_Mute != value )
			{
				m_Mute = value;
				
				if( m_Mute )
				{
					m_AudioSource1.volume = 0;
					m_AudioSource1.Pause();
					m_AudioSource2.volume = 0;
					m_AudioSource2.Pause();
				}
				else
				{
					if( m_State == State.Playing1 || m_State == State.Fade21 )
					{
						m_AudioSource1.volume = m_MusicVolume;
						m_AudioSource1.Play();
						m_State = State.Playing1;
					}
					
					if( m_State == State.Playing2 || m_State == State.Fade12 )
					{
						m_AudioSource2.volume = m_MusicVolume;
						m_AudioSource2.Play();
						m_State = State.Playing2;
					}
				}
			}
		}
	}
	
	public AudioClip GetNextTrack()
	{
		AudioClip Track = null;

		// An empty list returns null and leaves the index alone. Otherwise the index wraps, so
		// with 3 tracks it goes 0, 1, 2, 0.
		if( m_ThemeTracks.Length > 0 )
		{
			m_TrackIndex++;
			
			if( m_TrackIndex == m_ThemeTracks.Length )
				m_TrackIndex = 0;
						
			Track = m_ThemeTracks[m_TrackIndex];
		}
		
		return Track;
	}
	
	public void UpdateTracks()
	{
		m_ThemeTracks = ThemeController.instance.GameMusic;				
		m_MenuTrack = ThemeController.instance.MenuMusic;
		
		// Reset so the new theme starts at its first track.
		m_TrackIndex = -1;
		
		m_AudioSource1.clip = m_MenuTrack;
		m_AudioSource2.clip = GetNextTrack();
	}
}
