/*
 * Checks dependency injection on a small injector whose [Dependency] fields hold a log, two
 * consumers, a product provider and a service. The tests read First's injected fields to see which
 * objects were matched by exact type, by assignable type or through a base class. They also check
 * that each provider-backed field gets its own product, and the order in which Initialize ran.
 * xUnit builds a new instance for each test, so each one gets a new injector after
 * EngineHost.Reset.
 */
using System;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using Toolbox.Util;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Core
{
  public class InjectorTests : IDisposable
  {
    public interface Greeter
    {
    }

    public class Service : Greeter
    {
    }

    public class InitializationLog
    {
      public readonly List<string> Entries = new List<string>();
    }

    /// <summary>
    /// Built by the provider for each field asking for a Product; InitializedWithService is true
    /// only if service was injected before Initialize ran.
    /// </summary>
    public class Product : InitializeDependency
    {
      [Inject] private Service service;

      public bool InitializedWithService { get; private set; }

      public void Initialize ()
      {
        InitializedWithService = service != null;
      }
    }

    public abstract class ConsumerBase
    {
      /// <summary>
      /// Private and declared on the base class, so filling it shows that injection reaches
      /// inherited private fields.
      /// </summary>
      [Inject] private InitializationLog log;

      public InitializationLog BaseLog => log;
    }

    public class First : ConsumerBase, InitializeDependency
    {
      [Inject] public Service Service;
      /// <summary>
      /// Greeter is only an interface, so the test expects the Service dependency here, the one
      /// dependency whose type implements it.
      /// </summary>
      [Inject] public Greeter Greeter;
      [Inject] public Second Second;
      [Inject] public Product ProductA;
      [Inject] public Product ProductB;
      [Inject] public Injector Injector;
      [Inject] public TaskManager TaskManager;
      [Inject] public MonoBehaviourWrapper MonoBehaviourWrapper;

      public void Initialize ()
      {
        // Second is declared after First, so it is initialized later, but injected already.
        BaseLog.Entries.Add("First, Second injected: " + (Second.BaseLog != null));
      }
    }

    public class Second : ConsumerBase, InitializeDependency
    {
      public void Initialize ()
      {
        BaseLog.Entries.Add("Second");
      }
    }

    public class DiTestInjector : MilaDexInjector
    {
      [Dependency] private InitializationLog log = new InitializationLog();
      [Dependency] private First first = new First();
      /// <summary>
      /// Field order sets initialization order: first is declared before second, so
      /// First.Initialize logs before Second.Initialize.
      /// </summary>
      [Dependency] private InjectingProvider productProvider = new InjectingProvider(() => new Product());
      [Dependency] private Service service = new Service();
      [Dependency] private Second second = new Second();

      public InitializationLog Log => log;
      public First First => first;
      public Service Service => service;
      public Second Second => second;
    }

    private readonly DiTestInjector injector;

    public InjectorTests ()
    {
      EngineHost.Reset();
      injector = new GameObject("Injector").AddComponent<DiTestInjector>();
    }

    public void Dispose ()
    {
      EngineHost.Reset();
    }

    [Fact]
    public void FillsInjectFieldsByExactAndByAssignableType ()
    {
      First first = injector.First;
      Assert.Same(injector.Service, first.Service);
      Assert.Same(injector.Service, first.Greeter);
      Assert.Same(injector.Second, first.Second);
      Assert.Same(injector.Log, first.BaseLog);
      Assert.Same(injector, first.Injector);
      Assert.NotNull(first.TaskManager);
      Assert.NotNull(first.MonoBehaviourWrapper);
    }

    [Fact]
    public void EachProviderFieldGetsItsOwnInjectedAndInitializedProduct ()
    {
      First first = injector.First;
      Assert.NotSame(first.ProductA, first.ProductB);
      Assert.True(first.ProductA.InitializedWithService);
      Assert.True(first.ProductB.InitializedWithService);
    }

    [Fact]
    public void InitializesInFieldOrderAfterInjectingEverything ()
    {
      // Expects First's entry before Second's, and that Second was already injected when First
      // initialized.
      Assert.Equal(new[] { "First, Second injected: True", "Second" }, injector.Log.Entries);
    }
  }
}
