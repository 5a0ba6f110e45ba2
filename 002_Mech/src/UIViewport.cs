/*
 * Each frame, fits this camera's viewport to the screen area between two world markers seen by a
 * source camera, scaling orthographic size with viewport height.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    /// <summary>
    /// Orthographic size used when the viewport spans the full screen height.
    /// </summary>
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Example: tl=(100,500), br=(300,200) on 800x600 gives rect (0.125, 0.333, 0.25, 0.5),
            // so size is half of fullSize.
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Calculate the new viewport rect
            Rect rect = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height);

            // Calculate the orthographic size
            float size = fullSize * rect.height;

            // Update the properties
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
