/*
 * Component reached through a lazily found instance, whose Awake and SubmitScore are empty, so
 * calling SubmitScore has no effect.
 */
using UnityEngine;

public class VKontakte : MonoBehaviour 
{		
	public VKontakte()
	{
	}
	
	static VKontakte m_VKontakte = null;		
	public static VKontakte instance
	{
		get
		{
			if( m_VKontakte == null )						
				m_VKontakte = (VKontakte)FindObjectOfType(typeof(VKontakte));
				
			return m_VKontakte;
		}
	}
	
	void Awake()
	{	
	}
	
	public void SubmitScore(int levelindex, int score)
	{				
	}
}
