/*
 * Contract for registering view controllers and dynamic view controllers with a GUI service.
 */
using UnityEngine;
namespace Toolbox.UI
{
    public interface GUIService
    {
        void RegisterViewController(ViewController viewController);
        /// <summary>
        /// The global:: prefix is needed here because inside Toolbox.UI the bare name UI would
        /// resolve to Toolbox.UI instead of the root UI namespace.
        /// </summary>
        void RegisterDynamicViewController(global::UI.View.DynamicViewController dynamicViewController);
    }
}
