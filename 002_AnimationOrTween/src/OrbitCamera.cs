/*
 * Orbits a child camera around this object. Yaw and pitch set the object's rotation, and the
 * camera sits m_CameraDistance back along local -Z, looking at the world origin. Awake reads the
 * starting values from the scene transforms, and Update rebuilds the transforms from them every
 * frame.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour 
{
	public GameObject m_Camera;
	public float m_MinCameraDistance = 10;
	public float m_MaxCameraDistance = 40;
	public float m_MinCameraPitch = -89;
	public float m_MaxCameraPitch = 89;

	[SerializeField] float m_CameraYaw = 0;
	[SerializeField] float m_CameraPitch = 0;
	[SerializeField] float m_CameraDistance = 20;

	// instance
	static OrbitCamera m_OrbitCamera = null;
	public static OrbitCamera instance
	{
		get
		{
			if( m_OrbitCamera == null )						
				m_OrbitCamera = (OrbitCamera)FindObjectOfType(typeof(OrbitCamera));

			return m_OrbitCamera;
		}
	}
	
	void Awake()
	{
		// init camera distance
		m_CameraDistance = -m_Camera.transform.localPosition.z;

		// init camera rotation
		m_CameraYaw = transform.localRotation.eulerAngles.y;
		m_CameraPitch = transform.localRotation.eulerAngles.x;
		// eulerAngles.x lies in 0..360, so 350 becomes -10 to fit the pitch limits.
		if (m_CameraPitch > 180) m_CameraPitch -= 360;
	}
	
	void Update()
	{
		// apply camera rotation
		transform.rotation = Quaternion.AngleAxis(m_CameraYaw, Vector3.up) * Quaternion.AngleAxis(m_CameraPitch, Vector3.right);		
		
		// apply camera distance
		m_Camera.transform.localPosition = new Vector3(0, 0, -m_CameraDistance);
				
		// look at center
		m_Camera.transform.LookAt(Vector3.zero);
	}

	public float cameraYaw
	{
		get { return m_CameraYaw; }
		set { m_CameraYaw = value; }
	}
	
	public float cameraPitch
	{
		get { return m_CameraPitch; }
		set { m_CameraPitch = value; }
	}
		
	public float cameraDistance
	{
		get { return m_CameraDistance; }
		set { m_CameraDistance = value; }
	}
	
	/// <summary>
	/// The change scales with frame time. At deltaTime 0.02, a delta.y of 3 lowers pitch by 0.6.
	/// Pitch is clamped but yaw is not.
	/// </summary>
	public void Rotate(Vector2 delta)
	{		
		m_CameraYaw += 10 * Time.deltaTime * delta.x;		
		m_CameraPitch = Mathf.Clamp(m_CameraPitch - 10 * Time.deltaTime * delta.y, m_MinCameraPitch, m_MaxCameraPitch);				
	}
	
	public void Zoom(float val)
	{
		// Only Rotate and Zoom clamp; the property setters store any value.
		m_CameraDistance = Mathf.Clamp(m_CameraDistance + Time.deltaTime * val, m_MinCameraDistance, m_MaxCameraDistance);
	}
}
