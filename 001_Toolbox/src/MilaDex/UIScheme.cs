using System.Collections.Generic;
using UnityEngine;

namespace MilaDex
{
  /// <summary>
  /// Colours of the UI colour schemes, by scheme name (the names in MechConquestColorSchemes).
  /// Faction A is blue, faction B red; the background is a darker shade of the foreground.
  /// </summary>
  public static class UIScheme
  {
    public static readonly IDictionary<string, Color> Colors = new Dictionary<string, Color>
    {
      { "FACTION_A_FG", new Color(0.2f, 0.55f, 1f) },
      { "FACTION_A_BG", new Color(0.1f, 0.25f, 0.5f) },
      { "FACTION_B_FG", new Color(1f, 0.25f, 0.2f) },
      { "FACTION_B_BG", new Color(0.5f, 0.1f, 0.1f) },
    };
  }
}
