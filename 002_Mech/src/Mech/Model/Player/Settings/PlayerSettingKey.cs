namespace Mech.Model.Player.Settings
{
    /// <summary>
    /// The keys of the player settings the server stores. Names are parsed from the server's key
    /// strings and built at run time ("COLOR_SLOT_" + slot 1 to 6, "ASSISTANCE_" + assistance and
    /// case id), so they must stay as they are. Travels as one byte, the index in declaration
    /// order.
    /// </summary>
    public enum PlayerSettingKey
    {
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        TUTORIAL_4,
        TUTORIAL_5,
        TUTORIAL_6,
        TUTORIAL_7,
        ASSISTANCE_1_1,
        ASSISTANCE_2_1,
        ASSISTANCE_2_2,
        ASSISTANCE_2_3,
        ASSISTANCE_3_1,
        ASSISTANCE_3_2,
        ASSISTANCE_3_3,
        ASSISTANCE_3_4,
        ASSISTANCE_4_1,
        ASSISTANCE_4_2,
        ASSISTANCE_4_3,
        ASSISTANCE_5_1,
        ASSISTANCE_5_2,
        ASSISTANCE_6_1,
        ASSISTANCE_6_2,
        ASSISTANCE_7_1,
        ASSISTANCE_7_2,
        ASSISTANCE_8_1,
        ASSISTANCE_8_2,
        ASSISTANCE_8_3,
        ASSISTANCE_9_1,
        COLOR_SLOT_1,
        COLOR_SLOT_2,
        COLOR_SLOT_3,
        COLOR_SLOT_4,
        COLOR_SLOT_5,
        COLOR_SLOT_6,
        EXAMPLE_LIST_INT_VALUE,
        EXAMPLE_LIST_STRING_VALUE
    }
}
