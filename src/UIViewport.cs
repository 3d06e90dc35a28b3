/*
 * Each late frame, turns the screen positions of topLeft and bottomRight, seen through
 * sourceCamera (the main camera by default), into this camera's normalized viewport rect. It
 * scales orthographicSize by the rect's height and disables the camera while topLeft is inactive.
 */
using UnityEngine;

/// <summary>
/// Convenience script that resizes the camera to fit the specified region.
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

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// On a 1000x800 screen with tl at (100,700) and br at (500,300), the rect is x
				// 0.1, y 0.375, width 0.4 and height 0.5; fullSize 1 then gives size 0.5.
				Rect rect = new Rect( tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				float size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;

				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
