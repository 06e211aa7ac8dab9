/*
 * Keeps a scene singleton whose subscription to GameCenterManager's authentication, logout and
 * score-report events lasts only while the component is enabled. Its public methods take a mode
 * and level along with a score, step or nothing, matching the values Game tracks for a session.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour
{
    static GameCenter m_GameCenter = null;
	
	#region Singleton
	
	public static GameCenter instance
	{
		get{
			if (m_GameCenter == null)
			m_GameCenter = FindObjectOfType(typeof (GameCenter)) as GameCenter;
			return m_GameCenter;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means the static events hold this component
	/// only while it is enabled.
	/// </summary>
	void OnEnable()
	{
		GameCenterManager.playerAuthenticated += PlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += PlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += PlayerLoggedOut;
		
		GameCenterManager.reportScoreFailed += ReportScoreFailed;
		GameCenterManager.reportScoreFinished += ReportScoreFinished;
	}
	
	
	void OnDisable()
	{
		GameCenterManager.playerAuthenticated -= PlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= PlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut -= PlayerLoggedOut;
		
		GameCenterManager.reportScoreFailed -= ReportScoreFailed;
		GameCenterManager.reportScoreFinished -= ReportScoreFinished;
	}
	
	void Start()
	{
	}
	
	void OnApplicationFocus(bool focus)
	{
	}
	
	// GameCenter Callback implementations
	void PlayerAuthenticated()
	{
	}
	
	void PlayerFailedToAuthenticate(string error)
	{
	}
	
	void PlayerLoggedOut()
	{
	}
	
	void ReportScoreFailed(string error)
	{
	}
	
	void ReportScoreFinished(string category)
	{
	}
	
	public void SubmitScore(int modeindex, int levelindex, int score)
	{
	}
	
	public void ReportAchievement(int modeindex, int levelindex, int stepindex)
	{
	}
	
	public void ShowAchievements()
	{
	}
	
	public void ShowLeaderboardTodays()
	{
	}
	
	public void ShowLeaderboardTodays(int modeindex, int levelindex)
	{
	}
	
}
