/*
 * Pans the object in local x and y by the drag momentum the base class builds, clamping each axis
 * to its constraint range, and ray casts through the UI camera.
 */
using Mech.SceneControllers;
using UnityEngine;

public class GameObjectMover : GameObjectInteractor
{
	public Camera UICamera;

	public Vector2 XConstraints;
	public Vector2 YConstraints;

	public override void Update()
	{
		base.Update();

		UpdateObjectMovement();
	}

	private void UpdateObjectMovement()
	{
		var localPos = transform.localPosition;

		if(AllowYMovement)
		{
			localPos.y = Mathf.Clamp(localPos.y - currentMomentumY, YConstraints.x, YConstraints.y);
		}

		if(AllowXMovement)
		{
			localPos.x = Mathf.Clamp(localPos.x - currentMomentumX, XConstraints.x, XConstraints.y);
		}

		transform.localPosition = localPos;
	}

	protected override Camera CameraForRayCast
	{
		get { return UICamera; }
	}
}
