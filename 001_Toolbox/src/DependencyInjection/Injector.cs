using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// Holds the registered dependencies and fills [Inject] fields from them by the field's type: an
  /// instance registered under or built as exactly that type first, else a provider of exactly that
  /// type, else the first instance and then the first provider assignable to it. Providers build a
  /// new instance for each field.
  /// Its own state is private: DefaultPacketReceivedService reads every non-public field an
  /// injector subclass can see and expects each to hold an object.
  /// </summary>
  public abstract class Injector : MonoBehaviour
  {
    private readonly List<KeyValuePair<Type, object>> instances = new List<KeyValuePair<Type, object>>();
    private readonly List<InjectingProvider> providers = new List<InjectingProvider>();

    /// <summary>
    /// Set while the registered instances are being injected: instances built by providers then are
    /// initialized once all injection is done, not at once.
    /// </summary>
    private List<InitializeDependency> deferredInitializations;

    /// <summary>
    /// Fills the target's [Inject] fields, those declared by its base classes included. Injectors
    /// here have no parent injector, so lookInParent changes nothing.
    /// </summary>
    public void InjectDependencies (object target, bool lookInParent = true)
    {
      for (Type type = target.GetType(); type != null; type = type.BaseType)
      {
        FieldInfo[] fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (FieldInfo field in fields)
        {
          if (Attribute.IsDefined(field, typeof(InjectAttribute)))
          {
            object dependency = Resolve(field.FieldType);
            if (dependency == null)
            {
              Debug.LogError(string.Format("No dependency of type {0} for {1}.{2}", field.FieldType.FullName, type.FullName, field.Name));
            }
            field.SetValue(target, dependency);
          }
        }
      }
    }

    /// <summary>
    /// Injects an object created after start-up and then initializes it.
    /// </summary>
    public void InjectAndInitialize (object target)
    {
      InjectDependencies(target);
      InitializeDependency initializeDependency = target as InitializeDependency;
      if (initializeDependency != null)
      {
        initializeDependency.Initialize();
      }
    }

    /// <summary>
    /// Registers an instance under the given type, or a provider.
    /// </summary>
    protected void Register (Type type, object value)
    {
      InjectingProvider provider = value as InjectingProvider;
      if (provider != null)
      {
        providers.Add(provider);
      }
      else
      {
        instances.Add(new KeyValuePair<Type, object>(type, value));
      }
    }

    /// <summary>
    /// Injects every registered instance, then initializes the instances providers built meanwhile
    /// and after them the registered ones, in the order they were registered.
    /// </summary>
    protected void InjectAndInitializeRegistered ()
    {
      deferredInitializations = new List<InitializeDependency>();
      foreach (KeyValuePair<Type, object> instance in instances)
      {
        InjectDependencies(instance.Value);
      }
      List<InitializeDependency> initializations = deferredInitializations;
      deferredInitializations = null;

      foreach (KeyValuePair<Type, object> instance in instances)
      {
        InitializeDependency initializeDependency = instance.Value as InitializeDependency;
        if (initializeDependency != null)
        {
          initializations.Add(initializeDependency);
        }
      }
      foreach (InitializeDependency initializeDependency in initializations)
      {
        initializeDependency.Initialize();
      }
    }

    private object Resolve (Type type)
    {
      return Find(type, true) ?? Find(type, false);
    }

    private object Find (Type type, bool exact)
    {
      foreach (KeyValuePair<Type, object> instance in instances)
      {
        if (exact ? instance.Key == type || instance.Value.GetType() == type : type.IsInstanceOfType(instance.Value))
        {
          return instance.Value;
        }
      }
      foreach (InjectingProvider provider in providers)
      {
        if (exact ? provider.ProvidedType == type : type.IsAssignableFrom(provider.ProvidedType))
        {
          return Provide(provider);
        }
      }
      return null;
    }

    private object Provide (InjectingProvider provider)
    {
      object product = provider.Provide();
      if (deferredInitializations == null)
      {
        InjectAndInitialize(product);
      }
      else
      {
        InjectDependencies(product);
        InitializeDependency initializeDependency = product as InitializeDependency;
        if (initializeDependency != null)
        {
          deferredInitializations.Add(initializeDependency);
        }
      }
      return product;
    }
  }
}
