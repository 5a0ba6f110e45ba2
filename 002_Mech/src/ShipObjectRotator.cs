/*
 * Rotator whose Camera is the one tagged Ship3DCamera, looked up in Awake.
 */
using UnityEngine;

public class ShipObjectRotator : GameObjectRotator {

	void Awake() {
		Camera = GameObject.FindWithTag ("Ship3DCamera").GetComponent<Camera> ();
	}
}
