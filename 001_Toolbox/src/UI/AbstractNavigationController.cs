namespace Toolbox.UI
{
  /// <summary>
  /// Base for controllers that navigate between screens. The game only names it (an alias in
  /// MechBuildViewControllerOld); its screens go through MechGuiService.
  /// </summary>
  public abstract class AbstractNavigationController
  {
  }
}
