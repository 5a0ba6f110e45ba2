using System.Collections.Generic;
using System.Linq;

namespace Toolbox.Util
{
  public static partial class HBLocalizeEnumGenerator
  {
    /// <summary>
    /// One enum member per key, in key order, each under a summary holding its text.
    /// </summary>
    private static IEnumerable<string> FormatEnumValues (Dictionary<string, string> localizePairs)
    {
      return localizePairs.OrderBy(pair => pair.Key)
        .Select(pair => string.Format(SUMMARY, pair.Value) + TAB + TAB + pair.Key + ",");
    }
  }
}
