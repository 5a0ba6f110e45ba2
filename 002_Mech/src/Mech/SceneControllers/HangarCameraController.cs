/*
 * Eases the hangar camera toward a preset local position and rotation chosen by the slot argument.
 * UpdateCameraViewPosition only stores the target. LateUpdate then moves a share of the remaining
 * distance each frame, scaled by frame time and CameraSmoothing.
 */
using Mech.Model.MechParts;
using UnityEngine;

namespace Mech.SceneControllers
{
	public class HangarCameraController : MonoBehaviour
	{
		public float CameraSmoothing = 5f;
		public Vector3 DefaultCameraPosition;
		public Vector3 DefaultCameraRotation;

		public Vector3 LeftArmPosition;
		public Vector3 LeftArmRotation;

		public Vector3 RightArmPosition;
		public Vector3 RightArmRotation;

		public Vector3 TorsoPosition;
		public Vector3 TorsoRotation;

		public Vector3 LegsPosition;
		public Vector3 LegsRotation;

		private Vector3 newTargetPosition;
		private Vector3 newTargetRotation;

		public void UpdateCameraViewPosition(MechPartsEquipSlot mechPartsEquipSlot)
		{
			switch (mechPartsEquipSlot)
			{
				case MechPartsEquipSlot.NONE:
				case MechPartsEquipSlot.PILOT:
				// NONE, PILOT and any slot without its own preset fall back to the default view.
				default:
					UpdateCamera(DefaultCameraPosition, DefaultCameraRotation);
					break;
				case MechPartsEquipSlot.RIGHT_ARM:
					UpdateCamera(RightArmPosition, RightArmRotation);
					break;
				case MechPartsEquipSlot.LEFT_ARM:
					UpdateCamera(LeftArmPosition, LeftArmRotation);
					break;
				case MechPartsEquipSlot.TORSO:
					UpdateCamera(TorsoPosition, TorsoRotation);
					break;
				case MechPartsEquipSlot.LEGS:
					UpdateCamera(LegsPosition, LegsRotation);
					break;
			}
		}

		private void UpdateCamera(Vector3 position, Vector3 rotation)
		{
			newTargetPosition = position;
			newTargetRotation = rotation;
		}

		void LateUpdate()
		{
			if (transform.localPosition != newTargetPosition)
			{
				// The Lerp factor is deltaTime times CameraSmoothing: at 60 fps with smoothing 5,
				// about 8% of the remaining gap closes per frame.
				transform.localPosition = Vector3.Lerp(transform.localPosition, newTargetPosition, Time.deltaTime * CameraSmoothing);	
			}
			
			if (transform.localEulerAngles != newTargetRotation)
			{
				// Angles are blended per component as plain numbers; e.g. going from 350 to 10
				// passes through 180 rather than 0.
				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, newTargetRotation, Time.deltaTime * CameraSmoothing);
			}
		}
	}
}
