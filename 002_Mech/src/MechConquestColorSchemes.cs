/// <summary>
/// Contains color scheme names for the game
/// </summary>
public static class MechConquestColorSchemes
{
    /// <summary>Text in Popup is in green/blue since requirements are OK</summary>
    public const string POPUP_REQUIREMENT_OK = "POPUP_REQUIREMENT_OK";
    /// <summary>Popup text is in red since requirements are NOT OK (ex. too low level)</summary>
    public const string POPUP_REQUIREMENT_NOK = "POPUP_REQUIREMENT_NOK";
    /// <summary>Secondary color set</summary>
    public const string MAIN_2_COLOR = "UI_TITLE";
    /// <summary>Main font</summary>
    public const string MAIN_FONT = "MAIN_FONT";
    /// <summary>Main font in blue</summary>
    public const string MAIN_FONT_BLUE = "MAIN_FONT_BLUE";
    /// <summary>Main font in green</summary>
    public const string MAIN_FONT_GREEN = "MAIN_FONT_GREEN";
    /// <summary> RC bonus not added </summary>
    public const string RC_NOT_OWNED = "RC_NOT_OWNED";
    // Faction colors:
    public const string FACTION_A_FOREGROUND = "FACTION_A_FG";
    /// <summary>
    /// Each faction has a foreground and a background scheme, both named by a short suffix.
    /// </summary>
    public const string FACTION_A_BACKGROUND = "FACTION_A_BG";

    public const string FACTION_B_FOREGROUND = "FACTION_B_FG";
    public const string FACTION_B_BACKGROUND = "FACTION_B_BG";

    public const string BUTTON_FONT = "BUTTON_FONT";

    /// <summary>
    /// Skill colours separate offensive, heal and debuff skills, with one more for inactive skills.
    /// </summary>
    public const string SKILL_OFFENSIVE = "SKILL_OFFENSIVE";
    public const string SKILL_HEAL = "SKILL_HEAL";
    public const string SKILL_DEBUFF= "SKILL_DEBUFF";
    public const string SKILL_INACTIVE = "SKILL_INACTIVE";

    /// <summary>
    /// Medal schemes run from bronze and silver up to rare and ultra rare.
    /// </summary>
    public const string MEDAL_BRONZE = "MEDAL_BRONZE";
    public const string MEDAL_SILVER = "MEDAL_SILVER";
    public const string MEDAL_RARE = "MEDAL_RARE";
    public const string MEDAL_ULTRA_RARE = "MEDAL_ULTRA_RARE";

    /// <summary>
    /// True gives the OK scheme and false gives the NOK scheme, so a popup can colour a requirement
    /// with a single call.
    /// </summary>
    public static string GetMeetsRequirementsColorScheme(bool meetsRequirements)
    {
        return meetsRequirements ? POPUP_REQUIREMENT_OK : POPUP_REQUIREMENT_NOK;
    }
}
