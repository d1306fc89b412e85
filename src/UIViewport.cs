/*
 * Fits this camera's viewport to the screen rectangle spanned by two marker transforms as seen by
 * a source camera, recomputing it after every frame's updates. Start falls back to the main
 * camera, and LateUpdate converts both markers to normalized screen coordinates.
 */
using UnityEngine;


///
/// Allow a camera to internally render to a portion of the screen.
/// This, for example, can be used to allow top-down cameras
/// that render into a portion of the screen.
///
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;
	private Camera mCam;


	///
	/// Automatically assign the source camera.
	///
	void Start ()
	{
		mCam = camera;
		
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}


	///
	/// Update the camera's viewport rectangle.
	///
	void LateUpdate ()
	{
		if ((topLeft != null) && (bottomRight != null))
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// On a 1000x500 screen, topLeft at (100,400) and bottomRight at (300,100) give rect
			// (0.1, 0.2, 0.2, 0.6); y starts at the bottom marker because screen y grows upward.
			Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height, (p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
			// With fullSize 1 and that height 0.6, orthographicSize becomes 0.6, scaling the view
			// with the viewport's share of the screen.
			float size = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;

			if (mCam.orthographicSize != size)
				mCam.orthographicSize = size;
		}
	}
}
