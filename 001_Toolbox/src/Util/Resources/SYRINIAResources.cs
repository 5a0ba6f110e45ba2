namespace Toolbox.Util.Resources
{
  /// <summary>
  /// The toolbox's resources service, the one instance the injector holds; views, scenes and the
  /// mech factory receive it as HBGResources.
  /// </summary>
  public class SYRINIAResources : HBGResources
  {
  }
}
