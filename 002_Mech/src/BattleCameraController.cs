/*
 * Places a battle camera on one of two fighters, choosing among three configured
 * offset-and-rotation presets (long range, short range, centered). The public Enable methods
 * record the chosen target, angle and mirror flag and snap the camera there at once. After that,
 * Update re-applies the same preset every frame with smoothing, so the camera follows the moving
 * target. The state set by the Enable methods is the only input that Update reads.
 */
using UnityEngine;

public class BattleCameraController : MonoBehaviour
{
    public enum ActiveTarget
    {
        LEFT_TARGET,
        RIGHT_TARGET
    }

    public enum ActiveAngle
    {
        LONG_RANGE,
        SHORT_RANGE,
        CENTERED
    }

    public Vector3 LongRangePositionOffset;
    public Vector3 LongRangeRotation;
    public Vector3 ShortRangePositionOffset;
    public Vector3 ShortRangeRotation;
    public Vector3 CenteredPositionOffset;
    public Vector3 CenteredPositionRotation;
    public Transform LeftTarget;
    public Transform RightTarget;
    public float CameraSmoothing = 5.0f;
    
    /// <summary>
    /// Together with activeAngle and reverse, this selects which preset Update applies and whether
    /// it is mirrored.
    /// </summary>
    private ActiveTarget activeTarget;
    private ActiveAngle activeAngle;
    private bool reverse;

    /// <summary>
    /// Does nothing until both targets are assigned, because the active target's position is read
    /// without a null check.
    /// </summary>
    private void Update()
    {
        if (LeftTarget != null && RightTarget != null)
        {
            switch (activeAngle)
            {
                case ActiveAngle.LONG_RANGE:
                    SetupActiveTargetTransformation(LongRangePositionOffset, LongRangeRotation);
                    break;
                case ActiveAngle.SHORT_RANGE:
                    SetupActiveTargetTransformation(ShortRangePositionOffset, ShortRangeRotation);
                    break;
                case ActiveAngle.CENTERED:
                    SetupActiveTargetTransformation(CenteredPositionOffset, CenteredPositionRotation);
                    break;
                default:
                    SetupActiveTargetTransformation(ShortRangePositionOffset, ShortRangeRotation);
                    break;
            }
        }
    }

    public void EnableCenteredAngle(ActiveTarget activeTarget)
    {
        // The camera snaps only when the request differs from the current state, so repeated calls
        // do not restart the camera. The reverse flag is always cleared for the centered angle.
        if (this.activeTarget != activeTarget
         || activeAngle != ActiveAngle.CENTERED
         || reverse != reverse)
        {
            activeAngle = ActiveAngle.CENTERED;
            this.activeTarget = activeTarget;
            reverse = false;

            SetupActiveTargetTransformation(CenteredPositionOffset, CenteredPositionRotation, false);
        }
    }

    public void EnableLongRangeAngle(ActiveTarget activeTarget, bool reverse)
    {
        if (this.activeTarget != activeTarget
         || activeAngle != ActiveAngle.LONG_RANGE
         || this.reverse != reverse)
        {
            activeAngle = ActiveAngle.LONG_RANGE;
            this.activeTarget = activeTarget;
            this.reverse = reverse;

            SetupActiveTargetTransformation(LongRangePositionOffset, LongRangeRotation, false);
        }
    }

    public void EnableShortRangeAngle(ActiveTarget activeTarget, bool reverse)
    {
        if (this.activeTarget != activeTarget
         || activeAngle != ActiveAngle.SHORT_RANGE
         || this.reverse != reverse)
        {
            activeAngle = ActiveAngle.SHORT_RANGE;
            this.activeTarget = activeTarget;
            this.reverse = reverse;

            SetupActiveTargetTransformation(ShortRangePositionOffset, ShortRangeRotation, false);
        }
    }

    Transform GetActiveTarget(ActiveTarget activeTarget)
    {
        return activeTarget == ActiveTarget.RIGHT_TARGET ? RightTarget : LeftTarget;
    }

    /// <summary>
    /// Mirrors the preset for the right side (or for the left side when reversed): the z offset is
    /// negated and the yaw is reflected as 180 - y. For example, offset (0,2,-5) at yaw 30 becomes
    /// (0,2,5) at yaw 150. The position is lerped by deltaTime * CameraSmoothing, so at 60 fps and
    /// 5 the camera covers about 8% of the remaining gap per frame. Rotation is never smoothed.
    /// </summary>
    private void SetupActiveTargetTransformation(Vector3 cameraPositionOffset, Vector3 cameraRotation, bool smoothing = true)
    {
        if (activeTarget == ActiveTarget.RIGHT_TARGET && !reverse
         || activeTarget == ActiveTarget.LEFT_TARGET && reverse)
        {
            cameraPositionOffset.z *= -1.0f;
            cameraRotation.y = 180.0f - cameraRotation.y;
        }

        Vector3 cameraPosition = GetActiveTarget(activeTarget).position + cameraPositionOffset;
        transform.position = smoothing
           ? Vector3.Lerp(transform.position, cameraPosition, Time.deltaTime * CameraSmoothing)
           : cameraPosition;
        transform.eulerAngles = cameraRotation;
    }
}
