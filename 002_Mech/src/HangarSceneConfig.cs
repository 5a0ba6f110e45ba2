/*
 * Holds the hangar scene's mech slot, lift animation and four part buttons.
 */
using UnityEngine;

public class HangarSceneConfig : MonoBehaviour
{
	public GameObject MechSlot;

	public Animation LiftAnimation;

	public UIButton Legs;
	public UIButton Torso;
	public UIButton LeftArm;
	public UIButton RightArm;
}
