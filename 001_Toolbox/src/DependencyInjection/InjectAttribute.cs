using System;

namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// Marks a field the injector fills with the registered dependency of the field's type.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class InjectAttribute : Attribute
  {
  }
}
