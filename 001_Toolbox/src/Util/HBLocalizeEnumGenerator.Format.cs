using System.Collections.Generic;

namespace Toolbox.Util
{
  public static partial class HBLocalizeEnumGenerator
  {
    /// <summary>
    /// One enum member per key, each preceded by a summary holding its phrase.
    /// </summary>
    private static IEnumerable<string> FormatEnumValues (Dictionary<string, string> localizePairs)
    {
      List<string> lines = new List<string>();
      foreach (KeyValuePair<string, string> localizePair in localizePairs)
      {
        // SUMMARY ends with a line break, so the member follows on its own line.
        lines.Add(string.Format(SUMMARY, localizePair.Value) + TAB + TAB + localizePair.Key + ",");
      }
      return lines;
    }
  }
}
