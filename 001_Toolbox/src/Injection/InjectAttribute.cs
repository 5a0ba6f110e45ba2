using System;

namespace Toolbox.Injection
{
  /// <summary>
  /// Older name of the injection marker; the injector fills fields marked with
  /// Toolbox.DependencyInjection.Inject, which the fields carrying this one carry as well.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class InjectAttribute : Attribute
  {
  }
}
