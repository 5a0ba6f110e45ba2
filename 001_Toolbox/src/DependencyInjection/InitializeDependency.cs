namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// A dependency that sets itself up once its injected fields are filled.
  /// </summary>
  public interface InitializeDependency
  {
    void Initialize ();
  }
}
