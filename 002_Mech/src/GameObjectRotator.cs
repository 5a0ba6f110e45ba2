/*
 * Spins the object by the inherited drag momentum: y momentum about local x, x momentum about
 * local y.
 */
using Mech.SceneControllers;
using UnityEngine;

public class GameObjectRotator : GameObjectInteractor
{
	public Camera Camera;

	protected override Camera CameraForRayCast { get { return Camera; } }

	public override void Update()
	{
		base.Update();
		transform.Rotate(AllowYMovement ? -currentMomentumY : 0, AllowXMovement ? -currentMomentumX : 0, 0);
	}
}
