using System;

namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// Registered in place of a single instance: every field that asks for the provided type gets a
  /// new instance of its own, injected and initialized by the injector.
  /// </summary>
  public class InjectingProvider
  {
    private readonly Func<object> factory;

    private Type providedType;

    /// <summary>
    /// The instance built to learn the provided type; the next Provide call hands it out.
    /// </summary>
    private object nextInstance;

    public InjectingProvider (Func<object> factory)
    {
      this.factory = factory;
    }

    public Type ProvidedType
    {
      get
      {
        if (providedType == null)
        {
          nextInstance = factory();
          providedType = nextInstance.GetType();
        }
        return providedType;
      }
    }

    public object Provide ()
    {
      object instance = nextInstance ?? factory();
      nextInstance = null;
      return instance;
    }
  }
}
