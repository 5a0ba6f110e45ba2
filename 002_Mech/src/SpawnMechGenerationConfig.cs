using UnityEngine;

/// <summary>
/// Inspector settings for a test scene: which part templates build the mech, which animation to
/// play, and where to move it.
/// </summary>
public class SpawnMechGenerationConfig : MonoBehaviour
{
    //used to determine in 3d model we should spawn.
    public int TorsoTemplateId;
    public int LeftArmTemplateId;
    public int RightArmTemplateId;
    public int LegsTemplateId;
    
    //used to determine what animation we want to run.
    public enum MechAnimationState {LEFT_ATTACK, RIGHT_ATTACK, DUAL_ATTACK, DEFEAT, GET_HIT_HEAVY, GET_HIT_LIGHT, GET_HIT_SHOTGUN, GET_HIT_HANDGUN, GET_HIT_MACHINEGUN, GET_HIT_MELEE};
    public MechAnimationState AnimationEvent;

    //used to move the unit from left to right.
    public float MoveToPosition;
    public bool ExecuteMove;
    public float StartingPosition = 100;

    public override string ToString()
    {
        // Lists only the template ids, not the animation or movement fields.
        return "SpawnMech3DConfig: Torso: " + TorsoTemplateId + " LeftArm: " + LeftArmTemplateId + " RightArm: " + RightArmTemplateId + " Legs: " + LegsTemplateId;
    }
}
