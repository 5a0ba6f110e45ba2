/*
 * Turns scroll-wheel input into momentum that decays over time and shrinks or grows the camera's
 * orthographic size within the ZConstraints range (x is the minimum, y the maximum).
 */
using UnityEngine;

/// <summary>
/// Zooms the camera's orthographic size with the mouse scroll wheel.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraObjectMover : GameObjectMover
{

    protected override void ProcessZoomEvents()
    {
        if (AllowZoom)
        {
            float moveAmount = Input.GetAxis("Mouse ScrollWheel");
            currentMomentumZ += moveAmount * ZoomSpeedMultiplier;
            currentMomentumZ = Mathf.SmoothDamp(currentMomentumZ, 0, ref currentVelocityZ, SMOOTH_SPEED, 5f);
            camera.orthographicSize = Mathf.Clamp(camera.orthographicSize - currentMomentumZ, ZConstraints.x, ZConstraints.y);
            // Clearing momentum at either bound stops leftover momentum from pushing against the
            // clamp on later frames.
            if(camera.orthographicSize == ZConstraints.x || camera.orthographicSize == ZConstraints.y)
            {
                currentMomentumZ = 0;
            }
        }
    }
}
