using Toolbox.DependencyInjection;

/// <summary>
/// Creates view controllers that are not registered in the injector (popups, list entries,
/// planets, tutorials): each new controller gets its [Inject] fields filled and is initialized,
/// so it is registered with the GUI service, but it is not enabled.
/// </summary>
public class ViewControllerFactory
{
  [Inject]
  private Injector injector;

  public T CreateViewController<T> () where T : ViewController, new()
  {
    T viewController = new T();
    injector.InjectAndInitialize(viewController);
    return viewController;
  }
}
