/*
 * Each late frame, once both targets are registered, eases the camera toward the chosen target
 * plus an offset and turns it to face that target. Both moves are scaled by frame time and
 * cameraSmoothing.
 */
using UnityEngine;

public class CenterFollowCameraController : MonoBehaviour {
	public enum TargetToLookAt {TARGET_1, TARGET_2};
	public float cameraSmoothing = 5f;
	public Transform target1;
	public Transform target2;
	public TargetToLookAt Target;
	public Vector3 currentCameraOffset;
	Vector3 currentFocusOffset;
	public Vector3 LookAtOffset;
	TargetToLookAt lastTarget;

	void Start () {

	}

	public void RegisterCameraTarget(Transform target1, Transform target2) {
		this.target1 = target1;
		this.target2 = target2;
		Target = TargetToLookAt.TARGET_1;
		lastTarget = Target;
	}
	
	void LateUpdate () {
		if(target1 != null && target2 != null) {
			if(Target != lastTarget) {
				// Switching targets mirrors the offset along z, so the camera swings to the other
				// side of the new target. For example, an offset z of -10 becomes 10.
				currentCameraOffset.z = -currentCameraOffset.z;

			}
			var camTarget = Target == TargetToLookAt.TARGET_1 ? target1.position : target2.position;
			lastTarget = Target;
			transform.position = Vector3.Lerp(transform.position, camTarget + currentCameraOffset, Time.deltaTime * cameraSmoothing);
			var rotationVector = (camTarget + currentFocusOffset) - transform.position;
			rotationVector = rotationVector + LookAtOffset;
			var targetRotation = Quaternion.LookRotation(rotationVector);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * cameraSmoothing);
		}
	}
}
