/*
 * At start, scales the camera's field of view when the screen aspect differs from the designed
 * aspect by more than 0.02.
 */
using UnityEngine;

public class CameraAutoFieldOfView : MonoBehaviour
{
	public float designedForWidth = 16;
	public float designedForHeight = 9;

	void Start ()
	{
		float expectedScreenRatio = designedForWidth / designedForHeight;
		Camera currentCamera = GetComponent<Camera>();

		if (Mathf.Abs(expectedScreenRatio - currentCamera.aspect) > 0.02f)
		{
			// For example, a 16:9 design (1.78) on a 4:3 screen (1.33) gives a ratio of 1.33, so a
			// field of view of 60 becomes 80.
			float relativeAspectRatio = expectedScreenRatio / currentCamera.aspect;
			currentCamera.fieldOfView *= relativeAspectRatio;
		}
	}
}
