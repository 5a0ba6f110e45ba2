using UnityEngine;
 
/// <summary>
/// Keeps a widget at the target's position and scale each frame and turns it around the vertical
/// axis only.
/// </summary>
public class UIFollow3DObject : MonoBehaviour
{
	/// <summary>
	/// Target object to follow
	/// </summary>
	Transform target;
	
	/// <summary>
	/// Target property
	/// </summary>
	public Transform Target
	{
		get { return  target; }
		set
		{
			// Goes through Init, so the target's camera is looked up again only when the target
			// actually changes.
			Init(value);			
		}
	}
	// Initial world position of the widget
	Vector3  initialPos;
	
	// UICamera this widget will be clipped to
	Camera uiCam;
	Camera targetCamera;
	
	// Use this for initialization
	void Start()
	{
		initialPos = transform.position;
		uiCam = NGUITools.FindCameraForLayer(gameObject.layer);
	}
 
	void LateUpdate()
	{
		if (target == null)
			return;
		
		
		// Make label face camera
		Quaternion rot = transform.rotation;
		// SetLookRotation is given the offset from this widget to the camera as a direction.
		rot.SetLookRotation(targetCamera.transform.position - transform.position);
		
		Vector3 rotEuler = rot.eulerAngles;
		// rotEuler is left-handed, adjust appropriately
		rotEuler.x = 0;
		// Pitch and roll are zeroed and yaw is turned 180 degrees so the widget stays upright and
		// faces the other way.
		rotEuler.y += 180;
		rotEuler.z = 0;
		rot.eulerAngles = rotEuler;
		
		transform.rotation = rot;
		
		
		transform.position = target.position;
		transform.localScale = target.localScale;
		
	}
	
    private void Init(Transform newTarget)
    {
        if (newTarget == target)
            return;
 
        // The camera is resolved from the layer of the new target. LateUpdate uses it whenever a
        // target is set.
        targetCamera = (newTarget == null ? null : NGUITools.FindCameraForLayer(newTarget.gameObject.layer));
        target = newTarget;
    }
}
