/*
 * Sizes this camera's viewport to the screen rectangle between two marker transforms, as seen
 * through a source camera, and sets the orthographic size to match that height.
 */
using UnityEngine;

/// <summary>
/// This script can be attached to any camera in order for it to consider the specified 2D bounds as its viewport.
/// Great for creating cameras that display freely scaling sprites.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	private Camera mCam;


	void Start()
	{
		mCam = camera;

		// Start runs in edit mode too, and an unassigned source camera falls back to the main
		// camera.
		if (sourceCamera == null) 
			sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right marker gives the rect's bottom. On an
			// 800x600 screen, corners at (100,500) and (300,200) give (0.125, 0.333, 0.25, 0.5),
			// and orthoSize becomes fullSize times 0.5.
			Rect rect = new Rect(
				topLeftPos.x / Screen.width, bottomRightPos.y / Screen.height,
				(bottomRightPos.x - topLeftPos.x) / Screen.width,
				(topLeftPos.y - bottomRightPos.y) / Screen.height);

			float orthoSize = fullSize * rect.height;

			// Values are written only when they differ from the current ones.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != orthoSize) mCam.orthographicSize = orthoSize;
		}
	}
}
