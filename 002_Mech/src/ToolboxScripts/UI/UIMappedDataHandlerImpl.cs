/*
 * Typed handlers turn a data object and parameter into a display string, and a manager collects
 * them by name and registers itself with Localization during Initialize. Manager subclasses add
 * their handlers in RegisterMappedDataHandlers, which runs before the manager is handed to
 * Localization, so lookups find a filled table.
 */
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using UnityEngine;

namespace ToolboxScripts.UI
{
    public abstract class UIMappedDataHandlerImpl<T> : UIMappedDataHandler where T : class
    {
        protected abstract string GetValue(T data, string dataParameter);

        public abstract string Name { get; }

        /// <summary>
        /// A wrong-typed or null object logs an error and yields an empty string instead of
        /// reaching the typed overload.
        /// </summary>
        public string GetValue(object dataObject, string dataParameter)
        {
            string result = string.Empty;

            var castObject = dataObject as T;

            if (castObject == null)
            {
                Debug.LogError("Passed invalid data object to DataMapper: " +
                                          (dataObject == null ? "null" : dataObject.GetType().FullName) + " expected: " + typeof (T).FullName);

            }
            else
            {
                result = GetValue(castObject, dataParameter);
            }

            return result;
        }
    }

    public abstract class UIMappedDataHandlerManager : InitializeDependency
    {
        protected abstract void RegisterMappedDataHandlers();

        private readonly Dictionary<string, UIMappedDataHandler> mappedDataHandlers = new Dictionary<string, UIMappedDataHandler>();

        public void Initialize()
        {
            RegisterMappedDataHandlers();
            Localization.instance.SetMappedDataHandler(this);
        }

        protected void RegisterMappedDataHandler(UIMappedDataHandler mappedDataHandler)
        {
            // Indexer assignment means a later handler with the same Name replaces the earlier one
            // rather than throwing.
            mappedDataHandlers[mappedDataHandler.Name] = mappedDataHandler;
        }

        public UIMappedDataHandler GetMappedDataHandler(string handlerName)
        {
            UIMappedDataHandler result = null;

            // An unknown name logs an error and returns null, so callers must check the result.
            if (mappedDataHandlers.ContainsKey(handlerName))
            {
                result = mappedDataHandlers[handlerName];
            }
            else
            {
                Debug.LogError("Requested invalid mappedDataHandler: " + handlerName);
            }

            return result;
        }
    }
}
