using System;

namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// Marks a field of an injector whose value the injector registers; the field's order is the
  /// order in which the values are initialized.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class DependencyAttribute : Attribute
  {
  }
}
