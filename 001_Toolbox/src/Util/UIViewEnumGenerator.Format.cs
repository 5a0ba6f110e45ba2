using System.Collections.Generic;

namespace Toolbox.Util
{
  public static partial class UIViewEnumGenerator
  {
    /// <summary>
    /// One enum member line per value.
    /// </summary>
    private static List<string> FormatEnumValues (string[] enumValues)
    {
      List<string> lines = new List<string>();
      foreach (string enumValue in enumValues)
      {
        lines.Add(TAB + TAB + enumValue + ",");
      }
      return lines;
    }
  }
}
