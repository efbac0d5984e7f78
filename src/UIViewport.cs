/*
 * Each frame, fits this camera's viewport to the screen area between two world-space markers as
 * seen by a source camera. Its orthographic size scales with that area's height.
 */
using UnityEngine;

/// <summary>
/// 不规则摄像机
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	private Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so bottomRight supplies y. For a 1000×1000 screen, tl
			// (100,500) and br (300,200) give rect x 0.1, y 0.2, w 0.2, h 0.3.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			
			float halfSize = fullSize * rect.height;
			
			// Assigns only on change, avoiding needless writes each frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != halfSize) mCam.orthographicSize = halfSize;
		}
	}
}
