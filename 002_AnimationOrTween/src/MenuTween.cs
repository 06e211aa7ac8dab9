/*
 * Slides a menu panel on or off screen over half a second. Awake records the panel's rest position
 * and deactivates it. Show places the panel off screen on the side set by m_TweenDirection,
 * activates it and eases it to the rest position. Hide eases it from the rest position off screen
 * and deactivates it at the end. Update advances whichever transition is running.
 */
using UnityEngine;
/**
 * Handles menu transitions in GUI
 */
public class MenuTween : MonoBehaviour
{
	public enum TweenDirection
	{
		LeftLeft,
		DownUp,
		UpDown,
		RightLeft,
		LeftRight
	};
	
	private enum State
	{
		Idle,
		Hide,
		Show
	};
	
	public TweenDirection m_TweenDirection;
	
	public Ease.Easing m_EasingIn = Ease.Easing.InQuad;
	public Ease.Easing m_EasingOut = Ease.Easing.OutQuad;
	
	private State m_State;
	private float m_Timer;
	
	private Vector3 m_StartPosition = Vector3.zero;
	private Vector3 m_TargetPosition = Vector3.zero;
	
	private Vector3 m_InitialPosition = Vector3.zero;
	
	void Awake()
	{
		m_InitialPosition = transform.localPosition;
		gameObject.SetActiveRecursively( false );
	}
	
	void Update()
	{
		switch( m_State )
		{
		case State.Hide:
			m_Timer += Time.deltaTime;
			// Time is doubled so the tween reaches its end at 0.5 s; at 0.25 s t1 is 0.5.
			float t1 = m_Timer*2.0f;
			if( t1 > 1.0f )
			{
				t1 = 1.0f;
			}

			transform.localPosition = Ease.EaseByType( m_EasingIn, m_StartPosition, m_TargetPosition, t1 );
			
			// Deactivation waits until the half second has passed, so the panel is seen sliding
			// out first.
			if( m_Timer > 0.5f )
			{
				m_State = State.Idle;
				gameObject.SetActiveRecursively( false );
			}
			break;
		case State.Show:
			m_Timer += Time.deltaTime;
			float t2 = m_Timer*2.0f;
			if( t2 > 1.0f )
			{
				t2 = 1.0f;
			}
			
			transform.localPosition = Ease.EaseByType( m_EasingOut, m_StartPosition, m_TargetPosition, t2 );

			if( m_Timer > 0.5f )
			{
				m_State = State.Idle;
			}
			break;
		}
	}
	
	public void Show()
	{
		m_State = State.Show;
		
		m_Timer = 0;
		
		// Off-screen points lie a full Screen.width or Screen.height away on one axis, in the
		// panel's local units, with the other axes kept from the rest position.
		switch( m_TweenDirection )
		{
		case TweenDirection.LeftLeft:
			m_StartPosition = new Vector3( Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			m_TargetPosition = m_InitialPosition;
			break;
		case TweenDirection.DownUp:
			m_StartPosition = new Vector3( m_InitialPosition.x, Screen.height, m_InitialPosition.z );
			m_TargetPosition = m_InitialPosition;
			break;
		case TweenDirection.UpDown:
			m_StartPosition = new Vector3( m_InitialPosition.x, -Screen.height, m_InitialPosition.z );
			m_TargetPosition = m_InitialPosition;
			break;
		case TweenDirection.RightLeft:
			m_StartPosition = new Vector3( -Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			m_TargetPosition = m_InitialPosition;
			break;
		case TweenDirection.LeftRight:
			m_StartPosition = new Vector3( Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			m_TargetPosition = m_InitialPosition;
			break;
		}
		
		transform.localPosition = m_StartPosition;
		gameObject.SetActiveRecursively( true );
	}
	
	public void Hide()
	{
		m_State = State.Hide;
		
		m_Timer = 0;
		
		switch( m_TweenDirection )
		{
		case TweenDirection.LeftLeft:
			m_StartPosition = m_InitialPosition;
			m_TargetPosition = new Vector3( -Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			break;
		case TweenDirection.DownUp:
			m_StartPosition = m_InitialPosition;
			m_TargetPosition = new Vector3( m_InitialPosition.x, Screen.height, m_InitialPosition.z );
			break;
		case TweenDirection.UpDown:
			m_StartPosition = m_InitialPosition;
			m_TargetPosition = new Vector3( m_InitialPosition.x, -Screen.height, m_InitialPosition.z );
			break;
		case TweenDirection.RightLeft:
			m_StartPosition = m_InitialPosition;
			m_TargetPosition = new Vector3( -Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			break;
		case TweenDirection.LeftRight:
			m_StartPosition = m_InitialPosition;
			m_TargetPosition = new Vector3( Screen.width, m_InitialPosition.y, m_InitialPosition.z );
			break;
		}
		
		// Hide always starts from the rest position, so hiding during a Show snaps the panel there
		// first.
		transform.localPosition = m_StartPosition;
		gameObject.SetActiveRecursively( true );
	}

	/// <summary>
	/// Makes the current position the new rest position; without this call, Show and Hide return to
	/// the position recorded in Awake.
	/// </summary>
	public void UpdateInitialPosition()
	{
		m_InitialPosition = transform.localPosition;
	}

}
