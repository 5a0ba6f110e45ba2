/// <summary>
/// Contains sprites names.
/// Used to match sprites with what they represent in the game
/// </summary>
public class MechConquestSprites
{
    // Credits:
    public const string FACTION_POINTS_ICON = "icon_Faction";
    /// <summary>
    /// Values are sprite names and must match the sprite assets character for character.
    /// </summary>
    public const string FACTION_ICON_A = "faction_icon_a";
    public const string FACTION_ICON_B = "faction_icon_b";
    public const string PILOT_SMALL_NONE = "Pilot_Small_None";
    public const string CREDIT_ICON = "icon_Credit";
    public const string DIAMOND_ICON = "icon_Diamond";
    public const string FUEL_ICON = "icon_Fuel";
    public const string BUILDING_DRONE_ICON = "drone_icon";
    public const string CREDIT_BIG = "credit_icon_large";
    public const string MEDALS_BIG = "token_icon_white";
    /// <summary>
    /// Shown in a skill slot that holds no power-up.
    /// </summary>
    public const string NO_POWERUP = "bg_skill_icon";
}
