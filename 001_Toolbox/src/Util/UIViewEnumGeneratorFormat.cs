using System.Collections.Generic;
using System.Linq;

namespace Toolbox.Util
{
  public static partial class UIViewEnumGenerator
  {
    /// <summary>
    /// The values as enum member lines, indented to sit inside the enum body.
    /// </summary>
    private static IEnumerable<string> FormatEnumValues (string[] enumValues)
    {
      return enumValues.Select(value => TAB + TAB + value + ",");
    }
  }
}
