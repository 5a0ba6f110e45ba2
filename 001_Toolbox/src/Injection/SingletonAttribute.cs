using System;

namespace Toolbox.Injection
{
  /// <summary>
  /// Marks a class of which the injector holds a single shared instance.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class SingletonAttribute : Attribute
  {
  }
}
