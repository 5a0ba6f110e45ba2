using System;
using System.Collections.Generic;
using System.Reflection;
using Toolbox.Network;
using Toolbox.Unity;
using Toolbox.Util;
using UnityEngine;

namespace Toolbox.DependencyInjection
{
  /// <summary>
  /// The root injector, a component of the start-up scene that lives for the whole run. On Awake it
  /// registers itself, a MonoBehaviourWrapper and a TaskManager, then the values of the [Dependency]
  /// fields of its subclass in field order (a ConnectionFactory followed by the connection it
  /// provides), injects them all and initializes them in that order.
  /// </summary>
  public class MilaDexInjector : Injector
  {
    protected virtual void Awake ()
    {
      DontDestroyOnLoad(gameObject);

      GameObject container = new GameObject();
      container.AddComponent<ToolboxContainer>();
      DontDestroyOnLoad(container);

      Register(typeof(Injector), this);
      Register(typeof(MonoBehaviourWrapper), container.AddComponent<MonoBehaviourWrapper>());
      Register(typeof(TaskManager), container.AddComponent<TaskManager>());
      RegisterDependencyFields();

      InjectAndInitializeRegistered();
    }

    /// <summary>
    /// Base classes' fields come before those of the classes deriving from them.
    /// </summary>
    private void RegisterDependencyFields ()
    {
      List<Type> types = new List<Type>();
      for (Type type = GetType(); type != typeof(MilaDexInjector); type = type.BaseType)
      {
        types.Insert(0, type);
      }

      foreach (Type type in types)
      {
        FieldInfo[] fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (FieldInfo field in fields)
        {
          if (!Attribute.IsDefined(field, typeof(DependencyAttribute)))
          {
            continue;
          }
          object value = field.GetValue(this);
          if (value == null)
          {
            Debug.LogError(string.Format("Dependency {0}.{1} is null", type.FullName, field.Name));
            continue;
          }
          Register(field.FieldType, value);

          ConnectionFactory connectionFactory = value as ConnectionFactory;
          if (connectionFactory != null)
          {
            Register(typeof(Connection), connectionFactory.GetConnection());
          }
        }
      }
    }
  }
}
