/*
 * Connects to the JALSATO platform to post level scores and open its leaderboard dashboard. Login
 * starts in Start and the returned user is kept. Score submission and dashboard calls check
 * authorization first. Each level index picks a leaderboard id from a fixed table, with a separate
 * table used when GameInit is flagged as debug.
 */
using UnityEngine;
using System.Collections;
/**
 * Jalsato platform
 */
public class JalsatoPlatform : MonoBehaviour
{
	// Jalsato user
	private Jalsato.User m_User;

#region SINGLETON
	
	private static JalsatoPlatform m_JalsatoPlatform = null;
	public static JalsatoPlatform instance
	{
		get
		{
			if (m_JalsatoPlatform == null)
			{
				m_JalsatoPlatform = FindObjectOfType( typeof(JalsatoPlatform) ) as JalsatoPlatform;
			}
			
			return m_JalsatoPlatform;
		}
	}
	
#endregion


	void Start()
	{
		// need to login first with Jalsato
		Jalsato.Authorizer.Login( OnLogin, OnLoginFailed );
	}
	
	private void OnLogin( Jalsato.User user )
	{
		m_User = user;
		Debug.Log( "Jalsato: Login success" );
	}
	
	private void OnLoginFailed( string msg )
	{
		Debug.Log( string.Format( "Jalsato: Login failed ({0})", msg ) );
	}
	
	/// <summary>
	/// Scores are sent only while authorized; otherwise the call does nothing and the score is not
	/// kept. The outcome arrives in ReportScoreComplete.
	/// </summary>
	public void SubmitScore( int modeindex, int levelindex, int score )
	{
		if( Jalsato.Authorizer.IsAuthorized() )
		{
			Jalsato.Score greescore = new Jalsato.Score( GetLeaderboardId( levelindex ), score );
			greescore.ReportScore( ReportScoreComplete );
		}
	}

	/// <summary>
	/// Levels 0 to 8 map to fixed ids; any other index returns an empty string.
	/// </summary>
	private string GetLeaderboardId( int levelindex )
	{
		string leaderboardid = string.Empty;
		
		// these are the leader board ids that Jalsato requires
		
		if( GameInit.instance.m_Debug )
		{
			switch( levelindex )
			{
			case 0:
				leaderboardid = "2562";
				break;
			case 1:
				leaderboardid = "2563";
				break;
			case 2:
				leaderboardid = "2564";
				break;
			case 3:
				leaderboardid = "2565";
				break;
			case 4:
				leaderboardid = "2566";
				break;
			case 5:
				leaderboardid = "2567";
				break;
			case 6:
				leaderboardid = "2568";
				break;
			case 7:
				leaderboardid = "2569";
				break;
			case 8:
				leaderboardid = "2570";
				break;
			}
		}
		else
		{
			switch( levelindex )
			{
			case 0:
				leaderboardid = "10001468";
				break;
			case 1:
				leaderboardid = "10001469";
				break;
			case 2:
				leaderboardid = "10001470";
				break;
			case 3:
				leaderboardid = "10001471";
				break;
			case 4:
				leaderboardid = "10001472";
				break;
			case 5:
				leaderboardid = "10001473";
				break;
			case 6:
				leaderboardid = "10001474";
				break;
			case 7:
				leaderboardid = "10001475";
				break;
			case 8:
				leaderboardid = "10001476";
				break;
			}
		}
		
		return leaderboardid;
	}

	public void ReportScoreComplete( bool success )
	{
		Debug.Log( string.Format( "Jalsato: ReportScoreComplete ({0})", success ) );
	}

	/// <summary>
	/// When not authorized, a login is started instead of the dashboard, so the user has to ask
	/// again after logging in.
	/// </summary>
	public void ShowLeaderboardTodays()
	{
		Debug.Log( "ShowLeaderboardTodays" );

		if( Jalsato.Authorizer.IsAuthorized() )
		{
			Hashtable p = new Hashtable();
			p.Add( Jalsato.Dashboard.KeyMode, Jalsato.Dashboard.ModeRankingList );

			Jalsato.Dashboard.Launch( p );
		}
		else
		{
			Jalsato.Authorizer.Login( OnLogin, OnLoginFailed );
		}

	}

	/// <summary>
	/// Same as the overload above, but also passes the leaderboard id of the given level.
	/// </summary>
	public void ShowLeaderboardTodays( int modeindex, int levelindex )
	{
		Debug.Log( "ShowLeaderboardTodays2" );
		
		if( Jalsato.Authorizer.IsAuthorized() )
		{
			Hashtable p = new Hashtable();
			p.Add( Jalsato.Dashboard.KeyMode, Jalsato.Dashboard.ModeRankingList );
			p.Add( Jalsato.Dashboard.KeyLeaderboardId, GetLeaderboardId( levelindex ) );
			Jalsato.Dashboard.Launch( p );
		}
		else
		{
			Jalsato.Authorizer.Login( OnLogin, OnLoginFailed );
		}
	}

}
