/// <summary>
/// Contains tag names used in the game
/// </summary>
public class MechConquestTags
{
    //Tags
    public const string SHIP_ROOT = "ShipRoot";
    /// <summary>
    /// Values must match tags defined in the Unity tag manager, because a tag lookup matches the
    /// exact string.
    /// </summary>
    public const string CURRENT_SHIP = "CurrentShip";
    public const string SHIP_3D_CAMERA = "Ship3DCamera";
}
