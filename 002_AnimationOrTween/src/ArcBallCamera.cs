/*
 * Orbits a camera around a pivot by rotating this transform, with the camera as a child looking
 * along its local z axis. Drag input calls StartRotate and then Rotate repeatedly, RotateByDir
 * turns it by a direction, and Zoom changes the distance. Update writes that distance back to the
 * camera every frame.
 */
using UnityEngine;

public class ArcBallCamera : MonoBehaviour {
    #region Singleton
    private static ArcBallCamera m_ArcBallCamera = null;
    #endregion

    public Camera m_Camera;
    /// <summary>
    /// Distance is stored as the negated local z, so a camera at local z = -20 has distance 20.
    /// </summary>
    private float m_CameraDistance;

    private Vector3 m_PrevPosition = Vector3.zero;

    /// <summary>
    /// The pivot and camera pose from Awake, restored by Reset.
    /// </summary>
    private Vector3 m_InitialPosition = Vector3.zero;
    private Vector3 m_CameraPosition = Vector3.zero;
    private Quaternion m_InitialRotation = Quaternion.identity;
    private Quaternion m_CameraRotation = Quaternion.identity;

    public float m_MinCameraDistance = 10.0f;
    public float m_MaxCameraDistance = 40.0f;

    // Use this for initialization
	void Awake () 
    {
        m_CameraDistance = -m_Camera.transform.localPosition.z;
        m_InitialPosition = transform.position;
        m_InitialRotation = transform.rotation;

        m_CameraPosition = m_Camera.transform.localPosition;
        m_CameraRotation = m_Camera.transform.localRotation;
	}
	
	public float cameraDistance { get { return m_CameraDistance; } set { m_CameraDistance = value; } }

	// Update is called once per frame
	void Update () 
    {
        // Any x or y offset on the camera is discarded here after the first frame, so it stays on
        // the pivot's local z axis.
        m_Camera.transform.localPosition = new Vector3(0.0f, 0.0f, -m_CameraDistance);
    }

    public void StartRotate(Vector2 pos)
    {
        // StartRotate must come before Rotate, or the first drag step is measured from the zero
        // vector.
        m_PrevPosition = new Vector3(pos.x, pos.y, -m_Camera.transform.localPosition.z);
    }

    public void Rotate(Vector2 pos)
    {
        Vector3 actPos = new Vector3(pos.x, pos.y, -m_Camera.transform.localPosition.z);
        // Both screen points are unprojected at the camera's distance, giving the world-space drag
        // vector between the previous and current touch.
        Vector3 moveVector = m_Camera.ScreenToWorldPoint(m_PrevPosition) - m_Camera.ScreenToWorldPoint(actPos);
        m_PrevPosition = actPos;
        // The axis is perpendicular to the camera-to-world-origin direction and the drag, so the
        // view turns in the drag direction.
        Vector3 rotationAxis = Vector3.Cross(-m_Camera.transform.position, moveVector);
        rotationAxis.Normalize();

        // The angle between the view direction and that direction shifted by the drag is scaled
        // down by the camera's distance from the world origin.
        float rotationAngle = -Vector3.Angle(-m_Camera.transform.position + moveVector, -m_Camera.transform.position);
        transform.RotateAround(rotationAxis, rotationAngle / m_Camera.transform.position.magnitude);
    }

    public void RotateByDir(Vector3 dir)
    {
        // dir.x moves along the camera's right vector and dir.y along its up vector. dir.z is
        // ignored.
        Vector3 moveVector = dir.x * m_Camera.transform.right + dir.y * m_Camera.transform.up;
        Vector3 rotationAxis = Vector3.Cross(-m_Camera.transform.position, moveVector);
        rotationAxis.Normalize();

        float rotationAngle = -Vector3.Angle(-m_Camera.transform.position + moveVector, -m_Camera.transform.position);
        transform.RotateAround(rotationAxis, rotationAngle / m_Camera.transform.position.magnitude);
    }

    public void EndRotate(Vector2 pos)
    {

    }

    public void Reset()
    {
        transform.position = m_InitialPosition;
        transform.rotation = m_InitialRotation;
        m_Camera.transform.localPosition = m_CameraPosition;
        m_Camera.transform.localRotation = m_CameraRotation;

        // Re-derives the distance from the restored local position, so zoom is undone too.
        m_CameraDistance = -m_Camera.transform.localPosition.z;
    }

    public void Zoom(float val)
    {
        // The change scales with frame time. At distance 20, val 50 and deltaTime 0.02, it becomes
        // 21, kept within the min and max limits.
        m_CameraDistance = Mathf.Clamp(m_CameraDistance + Time.deltaTime * val, m_MinCameraDistance, m_MaxCameraDistance);
    }

	#region Singleton
	/// <summary>
	/// Returns ArcBallCamera Instance
	/// </summary>
	public static ArcBallCamera instance {
		get {
			if (m_ArcBallCamera == null)
				m_ArcBallCamera = (ArcBallCamera) FindObjectOfType(typeof(ArcBallCamera));
			return m_ArcBallCamera;
		}
	}
	#endregion
}
