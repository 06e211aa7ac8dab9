/*
 * Loads the Kongregate JavaScript API in the hosting web page and posts level scores to its stats
 * service.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour
{

#region SINGLETON
	
	private static Kongregate m_Kongregate = null;
	public static Kongregate instance
	{
		get
		{
			if (m_Kongregate == null)
			{
				m_Kongregate = FindObjectOfType( typeof(Kongregate) ) as Kongregate;
			}
			
			return m_Kongregate;
		}
	}
	
#endregion


	void Awake()
	{
		Application.ExternalEval(
			"var kongregate;\n" +
			"kongregateAPI.loadAPI(onComplete);\n" +
			"function onComplete(){ kongregate = kongregateAPI.getAPI(); }"
		);
	}


	// http://developers.kongregate.com/docs/kongregate-api#section-kongregate-stats-api
	public void SubmitScore( int levelindex, int score )
	{
		// The stat name is built from the level index, so level 3 posts to "Level_3".
		Application.ExternalCall( "kongregate.stats.submit", "Level_" + levelindex, score );
	}

}
