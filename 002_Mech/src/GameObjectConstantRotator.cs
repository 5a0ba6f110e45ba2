using UnityEngine;
using System;

public class GameObjectConstantRotator : MonoBehaviour
{

	
	//Angle value that can be configured to rotate around arbitrary axis
	private float OriAngleX;
	private float OriAngleY;
	private float OriAngleZ;
	
	//The speed that the object rotates per second
	public float RotateSpeed = 20f;
	
	//The lock on the x, y, z axis
	public bool RotateX;
	public bool RotateY;
	public bool RotateZ;
	
	public bool ReverseDirection;

	public bool RandomRotationX;
	public bool RandomRotationY;
	public bool RandomRotationZ;

	float timeSinceLastRotate = 0f; 

	// Use this for initialization
	void Start()
	{
		//Record the initial angle of the object
		OriAngleX = RandomRotationX ? UnityEngine.Random.Range(0, 360) : transform.eulerAngles.x;
		// Random mode picks a whole number from 0 to 359; otherwise the Euler angle of
		// the current rotation is taken.
		OriAngleY = RandomRotationY ? UnityEngine.Random.Range(0, 360) : transform.eulerAngles.y;
		OriAngleZ = RandomRotationZ ? UnityEngine.Random.Range(0, 360) : transform.eulerAngles.z;
		transform.rotation = Quaternion.Euler(OriAngleX, OriAngleY, OriAngleZ);
	}
	
	void Update()
	{
		if(RotateX){
			if(ReverseDirection) {
				// Each enabled axis changes by RotateSpeed degrees per second; at 20 and 60 fps
				// that is about 0.33 degrees a frame.
				OriAngleX += (Time.deltaTime * RotateSpeed);
			} else {
				OriAngleX -= (Time.deltaTime * RotateSpeed);
			}
		}
		if(RotateY){
			if(ReverseDirection) {
				OriAngleY += (Time.deltaTime * RotateSpeed);
			} else {
				OriAngleY -= (Time.deltaTime * RotateSpeed);
			}
		}
		if(RotateZ){
			if(ReverseDirection) {
				OriAngleZ += (Time.deltaTime * RotateSpeed);
			} else {
				OriAngleZ -= (Time.deltaTime * RotateSpeed);
			}
		}

		// The stored angles are reapplied as Euler angles every frame, so any other rotation of
		// this object is overwritten.
		transform.rotation = Quaternion.Euler(OriAngleX, OriAngleY, OriAngleZ);

	}
}
