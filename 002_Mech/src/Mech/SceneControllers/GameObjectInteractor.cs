/*
 * Turns mouse or touch drags that start on the object's collider into x and y momentum. The scroll
 * wheel feeds z momentum, which moves the object along local z within ZConstraints. Each frame the
 * scaled screen-space drag is added to the momentum, which then eases back toward zero. Subclasses
 * read currentMomentumX and currentMomentumY to move or rotate the object, and they supply the
 * camera used for ray casts.
 */
using UnityEngine;
using System.Linq;

namespace Mech.SceneControllers
{
	public abstract class GameObjectInteractor : MonoBehaviour
	{
		private const byte LEFT_MOUSE_BUTTON_ID = 0;

		private const float MIN_MOVEMENT_FOR_ROTATION = 0.01f;
		
		protected const float SMOOTH_SPEED = 0.67f;
		protected const float MAX_DAMP_SPEED = 5;
		
		private bool rotatingCharacter = false;
		
		public bool AllowXMovement = true;
		public bool AllowYMovement = true;

		public float currentMomentumX = 0;
		public float currentVelocityX = 0;
		private float lastPositionX = 0;

		public float currentMomentumY = 0;
		public float currentVelocityY = 0;
		private float lastPositionY = 0;

		public float currentMomentumZ = 0;
		protected float currentVelocityZ = 0;

		public bool AllowZoom = true;

		protected abstract Camera CameraForRayCast { get; }
		
		public Collider collider = null;
		
		public float MovementMultiplier;
		public float InitialMovementMultiplier;
		public float ZoomSpeedMultiplier;
		public Vector2 ZConstraints;

		public virtual void Update()
		{
			ProcessMovementEvents();
			ProcessZoomEvents();
		}
		
		protected virtual void ProcessZoomEvents()
		{
			if (AllowZoom)
			{
				var wheelMovement = Input.GetAxis("Mouse ScrollWheel");
				currentMomentumZ += (wheelMovement * ZoomSpeedMultiplier);

				// Wheel input adds to the zoom momentum, and SmoothDamp pulls it back toward zero
				// over about SMOOTH_SPEED seconds, so zooming coasts to a stop.
				currentMomentumZ = Mathf.SmoothDamp(currentMomentumZ, 0, ref currentVelocityZ, SMOOTH_SPEED, MAX_DAMP_SPEED);
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
					Mathf.Clamp(transform.localPosition.z - currentMomentumZ, ZConstraints.x, ZConstraints.y));

				// Momentum is dropped at either limit so it stops pushing against the clamp.
				if(transform.localPosition.z == ZConstraints.x || transform.localPosition.z == ZConstraints.y)
				{
					currentMomentumZ = 0f;
				}
			}
		}
		
		protected virtual void ProcessMovementEvents()
		{
			HandleTouchMomentumUpdate();
			// Mouse input is read only when there are no touches, so the two don't both feed
			// momentum in one frame.
			if (Input.touchCount == 0)
			{
				HandleMouseMomentumUpdate();
			}
			
			bool xMomentumLargeEnoughMovementBool = Mathf.Abs(currentMomentumX) > MIN_MOVEMENT_FOR_ROTATION;
			bool yMomentumLargeEnoughMovementBool = Mathf.Abs(currentMomentumY) > MIN_MOVEMENT_FOR_ROTATION;
			// Damping runs only while an allowed axis has momentum above the threshold; once both
			// fall below it, the small leftover values stay. Each axis is first clamped, e.g. 12
			// becomes 5 before SmoothDamp.
			if((xMomentumLargeEnoughMovementBool && AllowXMovement)
			   || (yMomentumLargeEnoughMovementBool && AllowYMovement))
			{
				currentMomentumX = Mathf.Clamp(currentMomentumX, -MAX_DAMP_SPEED, MAX_DAMP_SPEED);
				currentMomentumX = Mathf.SmoothDamp(currentMomentumX, 0, ref currentVelocityX, SMOOTH_SPEED, MAX_DAMP_SPEED);
				
				currentMomentumY = Mathf.Clamp(currentMomentumY, -MAX_DAMP_SPEED, MAX_DAMP_SPEED);
				currentMomentumY = Mathf.SmoothDamp(currentMomentumY, 0, ref currentVelocityY, SMOOTH_SPEED, MAX_DAMP_SPEED);
			}
			
		}
		
		private void HandleTouchMomentumUpdate()
		{
			// Only the first non-stationary touch whose ray hits the collider is handled each
			// frame.
			foreach (var touch in Input.touches.Where(t => t.phase != TouchPhase.Stationary))
			{
				var ray = CameraForRayCast.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, Mathf.Infinity))
				{
					HandleTouch(touch);
					break;
				}
			}
		}
		
		private void HandleTouch(Touch touch)
		{
			switch(touch.phase)
			{
			case TouchPhase.Began:
				currentMomentumX = 0;
				currentMomentumY = 0;
				lastPositionX = touch.position.x;
				lastPositionY = touch.position.y;
				break;
			case TouchPhase.Moved:
			{
				UpdateMomentum(touch.position.x - lastPositionX, touch.position.y - lastPositionY, true);
				lastPositionX = touch.position.x;
				lastPositionY = touch.position.y;
			}
				break;
			// An ending touch adds its last delta and clears the drag flag; the next touch resets
			// the start point on Began.
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				UpdateMomentum(touch.position.x - lastPositionX, touch.position.y - lastPositionY, false);
				break;
			}
		}
		private void HandleMouseMomentumUpdate()
		{
			// A press starts a drag only if it hits the collider; held and released frames count
			// only for a drag already started.
			if (Input.GetMouseButtonDown(LEFT_MOUSE_BUTTON_ID))
			{
				HandleStartCharacterRotation();
			}
			else if (Input.GetMouseButton(LEFT_MOUSE_BUTTON_ID) && rotatingCharacter)
			{
				HandleContinueCharacterRotation();
			}
			else if (Input.GetMouseButtonUp(LEFT_MOUSE_BUTTON_ID) && rotatingCharacter)
			{
				HandleContinueCharacterRotation();
				rotatingCharacter = false;
			}
		}		
		
		private void HandleStartCharacterRotation()
		{
			var ray = CameraForRayCast.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (collider.Raycast(ray, out hit, Mathf.Infinity))
			{
				currentMomentumX = 0;
				currentMomentumY = 0;
				lastPositionX = Input.mousePosition.x;
				lastPositionY = Input.mousePosition.y;
				rotatingCharacter = true;
			}
		}
		
		private void HandleContinueCharacterRotation()
		{
			var deltaX = Input.mousePosition.x - lastPositionX;
			var deltaY = Input.mousePosition.y - lastPositionY;
			
			var ray = CameraForRayCast.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Momentum is added only while the pointer is over the collider, yet the last position
			// is always updated, so distance moved off the collider is never added later.
			if (collider.Raycast(ray, out hit, Mathf.Infinity))
			{
				bool xMomentumLargeEnoughMovementBool = Mathf.Abs(deltaX) > MIN_MOVEMENT_FOR_ROTATION;
				bool yMomentumLargeEnoughMovementBool = Mathf.Abs(deltaY) > MIN_MOVEMENT_FOR_ROTATION;
				if((xMomentumLargeEnoughMovementBool && AllowXMovement)
				   || (yMomentumLargeEnoughMovementBool && AllowYMovement))
				{
					UpdateMomentum(deltaX, deltaY, true);
				}
			}
			
			lastPositionX = Input.mousePosition.x;
			lastPositionY = Input.mousePosition.y;
		}
		
		private void UpdateMomentum(float deltaX, float deltaY, bool rotatingCharacter)
		{
			this.rotatingCharacter = rotatingCharacter;
			// Momentum accumulates; e.g. a 10-pixel drag with MovementMultiplier 0.05 adds 0.5.
			currentMomentumX = (currentMomentumX + deltaX * MovementMultiplier);
			currentMomentumY = (currentMomentumY + deltaY * MovementMultiplier);
		}
	}
}
