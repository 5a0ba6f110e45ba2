/*
 * Tracks every UI controller and switches between screens. Persistent views are kept one per
 * concrete type in a dictionary, and dynamic and sub view controllers are kept in lists. The
 * Register methods add to these collections and run any actions queued for that type name. Screen
 * methods call DestroyEnabledUIs, which spares popups, and then enable the registered view of the
 * wanted type, whereas panels and the profiler open on top of the current screen. EnablePanel
 * holds UIElement.GlobalEnabledCounter one lower until its panel has loaded.
 */
using Mech.UI;
using Mech.UI.Views.Hangar;
using System;
using System.Collections.Generic;
using System.Linq;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.UI.Popup;
using Toolbox.Util.Resources;
using Mech.Util.Profiling.View;
using Mech.UI.Views.MainMenu.Shop;
using UI.View;
using Mech.GameData;
using UnityEngine;
using Mech.UI.Views.GalacticWar;
using Mech.UI.Views.Login;
using Mech.UI.Views.MainMenu;
using Mech.GameState;
using Assets.Scripts.Mech.UI.Views.Battle;
using Mech.UI.Views.Battle;
using Mech.Util;

namespace Toolbox.UI
{
    public class MechGuiService : GUIService
    {
        public GameObject CenterAnchor;
        /// <summary>
        /// Invoked after every enable that goes through EnableViewController, following the
        /// caller's own callback.
        /// </summary>
        public Action<ViewController> OnUIEnabled;

        /// <summary>
        /// Keyed by exact runtime type, so each type can be registered once; a second Add for the
        /// same type throws ArgumentException.
        /// </summary>
        private readonly Dictionary<Type, ViewController> registeredViews = new Dictionary<Type, ViewController>();
        private readonly List<DynamicViewController> dynamicViews = new List<DynamicViewController>();
        private readonly List<SubViewController> subViews = new List<SubViewController>();
        /// <summary>
        /// Changed only by EnableAllUIElements and DisableAllUIElements; SetWholeGuiEnabled leaves
        /// it alone.
        /// </summary>
        private bool UiEnabled = true;

        /// <summary>
        /// Actions waiting for a controller whose short type name (Type.Name, without namespace)
        /// has not registered yet. Each list is run and removed the first time a matching
        /// controller registers.
        /// </summary>
        private Dictionary<string, List<Action<ViewController>>> waitingForViewRegister = new Dictionary<string, List<Action<ViewController>>>();

        public bool IsUiEnabled
        {
            get { return UiEnabled; }
        }

        /// <summary>Enables controller and runs callback. Does not destroy older GUIs.</summary>
        /// <param name="onControllerEnabled">Action to be called after the controller has finished loading.</param>
        /// <typeparam name="T">The type of ViewController to enable.</typeparam>
        public LoadingStatus EnableViewController<T>(Action<T> onControllerEnabled = null)
            where T : ViewController
        {
            T viewController = TryGetViewController<T>();
            // For an unregistered T, TryGetViewController logs an error and returns null, and this
            // Enable call then throws a NullReferenceException.
            LoadingStatus retVal = viewController.Enable(a =>
            {
                if (onControllerEnabled != null)
                    onControllerEnabled(viewController);
                if (OnUIEnabled != null)
                    OnUIEnabled(viewController);
            });
            return retVal;
        }

        /// <summary>Tries to return an already registered view controller that has already been registered. Returns null if the type has not been previously registered.</summary>
        /// <typeparam name="T">Tye type of ViewController that is being retreived.</typeparam>
        /// <returns>A registered ViewController of the specified type. Can return null.</returns>
        public T TryGetViewController<T>()
            where T : ViewController
        {
            T retVal = null;
            Type type = typeof(T);

            // Lookup is by exact type, so asking for a base class of a registered controller finds
            // nothing.
            if (registeredViews.ContainsKey(type))
            {
                retVal = (T)registeredViews[typeof(T)];
            }
            else
            {
                Debug.LogError("Attempted to get unregistered view controller: " + type.Name);
            }
            return retVal;
        }

        /// <summary>Executes the action once all view controllers with the specific name have been loaded. If there is no such controller already defined, the action will be executed once it becomes available.</summary>
        public void ExecuteWhenViewControllerLoaded(string vcName, Action onViewLoaded)
        {
            HashSet<ViewController> viewControllers = GetViewControllers(vcName);
            // Only the first match is waited on, and when several controllers share the name,
            // HashSet does not define which one comes first.
            if (viewControllers.Count != 0)
                viewControllers.First().ExecuteWhenLoaded(a => onViewLoaded());
            else //the requested view controller has not been registered yet. Save the action for later
            {
                // GetViewControllers has already logged an error for the missing name by this
                // point, even though the action is queued normally.
                List<Action<ViewController>> actions;

                if (!waitingForViewRegister.TryGetValue(vcName, out actions))
                {
                    actions = new List<Action<ViewController>>();
                    waitingForViewRegister.Add(vcName, actions);
                }
                // The queued action is later given the controller that registers and waits for
                // that controller to load before calling onViewLoaded.
                actions.Add(vc => vc.ExecuteWhenLoaded(a => onViewLoaded()));
            }
        }

        private void OnViewRegistered(ViewController vc)
        {
            List<Action<ViewController>> actions;
            if(waitingForViewRegister.TryGetValue(vc.GetType().Name, out actions))
            {
                // The entry is removed before the actions run, so they fire once, for the first
                // controller registered with that name.
                waitingForViewRegister.Remove(vc.GetType().Name);
                foreach(Action<ViewController> action in actions)
                {
                    action(vc);
                }
            }
        }

        ///<summary>Gets a list of registered ViewControllers</summary>
        public HashSet<ViewController> GetViewControllers(string viewControllerName)
        {
            HashSet<ViewController> viewControllers = new HashSet<ViewController>();

            // All three collections are searched, and the HashSet drops a controller that appears
            // in more than one of them. Matching uses the short type name, so same-named classes
            // in different namespaces all match.
            List<ViewController> controllers = new List<ViewController>(registeredViews.Values);
            controllers.AddRange(dynamicViews.ToArray());
            controllers.AddRange(subViews.ToArray());

            foreach (ViewController viewController in controllers)
            {
                if (viewController.GetType().Name == viewControllerName)
                {
                    viewControllers.Add(viewController);
                }
            }
            if (viewControllers.Count == 0)
            {
                Debug.LogError("Could not find view controller(s) of name : " + viewControllerName);
            }


            return viewControllers;
        }

        public void RegisterViewController( ViewController viewController)
        {
            // Dictionary.Add throws for a type that is already registered, which keeps one
            // instance per concrete view type.
            registeredViews.Add(viewController.GetType(), viewController);
            OnViewRegistered(viewController);
        }

        public void RegisterDynamicViewController(DynamicViewController dynamicViewController)
        {
            dynamicViews.Add(dynamicViewController);
            OnViewRegistered(dynamicViewController);
        }

        public void RegisterSubViewController(SubViewController subViewController)
        {
            subViews.Add(subViewController);
            OnViewRegistered(subViewController);
        }

        public void RemoveDynamicViewController(DynamicViewController dynamicViewController)
        {
            dynamicViews.Remove(dynamicViewController);
        }

        public void RemoveSubViewController(SubViewController subViewController)
        {
            subViews.Remove(subViewController);
        }

        /// <summary>Enables or disables the specified UI Elements. Finds view controllers with elemets by type. Procceeds with a warning if there is no view controller of that type.</summary>
        /// <typeparam name="T">The type of ViewController to use.</typeparam>
        /// <param name="isEnabled">true or false values to set the UIElements to.</param>
        /// <param name="elementNames">Any number of UIElements to change the enabled state of.</param>
        public void SetViewElementsEnabled<T>(bool isEnabled, params Enum[] elementNames)
            where T : ViewController
        {
            // When T is unregistered the null controller is skipped, but the elements are still
            // set on every dynamic view; sub views are not changed here.
            T viewController = TryGetViewController<T>();
            foreach (Enum elemt in elementNames)
            {
                if (viewController != null)
                    viewController.SetElementEnabled(elemt, isEnabled);
                foreach (DynamicViewController dvc in dynamicViews)
                {
                    dvc.SetElementEnabled(elemt, isEnabled);
                }
            }
        }

        public void EnableUIElements(params object[] elementNames)
        {
            foreach (object o in elementNames)
            {
                // Every controller in all three collections is tried, and those whose UIView is
                // not loaded are skipped.
                foreach (KeyValuePair<Type, ViewController> entry in registeredViews)
                {
                    if (entry.Value.UIView != null)
                    {
                        entry.Value.TrySetElementEnabled(o, true);
                    }
                }
                foreach (DynamicViewController dvc in dynamicViews)
                {
                    if (dvc.UIView != null)
                    {
                        dvc.TrySetElementEnabled(o, true);
                    }
                }
                foreach (SubViewController svc in subViews)
                {
                    if (svc.UIView != null)
                    {
                        svc.TrySetElementEnabled(o, true);
                    }
                }
            }
        }

        public void SetWholeGuiEnabled(bool enabled)
        {
            // Calls nest rather than toggle: two false calls followed by one true call leave the
            // counter one below where it started, so each disable needs a matching enable.
            if (enabled)
            {
                //Increment Global Avoid Conflict Counter
                UIElement.GlobalEnabledCounter++;
            }
            else
            {
                //Decrement Global Avoid Conflict Counter
                UIElement.GlobalEnabledCounter--;
            }
        }


        /// <summary>Enables all UIElements for all view controllers and dynamic controllers.</summary>
        public void EnableAllUIElements()
        {
            foreach (KeyValuePair<Type, ViewController> entry in registeredViews)
            {
                entry.Value.SetAllElementsEnabled(true);
            }
            foreach (DynamicViewController dvc in dynamicViews)
            {
                dvc.SetAllElementsEnabled(true);
            }
            foreach (SubViewController svc in subViews)
            {
                svc.SetAllElementsEnabled(true);
            }
            UiEnabled = true;
        }

        /// <summary>Disables all UIElements for all view controllers and dynamic controllers. If you want to remvoe the view controllers use the DestroyEnabledUIs method.</summary>
        public void DisableAllUIElements()
        {
            // Acts only on controllers registered at this moment; controllers registered later are
            // not disabled.
            foreach (KeyValuePair<Type, ViewController> entry in registeredViews)
            {
                entry.Value.SetAllElementsEnabled(false);
            }
            foreach (DynamicViewController dvc in dynamicViews)
            {
                dvc.SetAllElementsEnabled(false);
            }
            foreach (SubViewController svc in subViews)
            {
                svc.SetAllElementsEnabled(false);
            }
            UiEnabled = false;
        }

        /// <summary>Destroys all existing UI views and dynamic view controllers.</summary>
        public void DestroyEnabledUIs()
        {
            // Registered views are destroyed but stay registered, so they can be enabled again by
            // type.
            foreach (KeyValuePair<Type, ViewController> entry in registeredViews)
            {
                if(entry.Value.IsEnabled)
                    entry.Value.Destroy();
            }

            // Loops over a copy because dvc is removed from dynamicViews inside the loop, and
            // removing from the list while enumerating it would throw InvalidOperationException.
            foreach (DynamicViewController dvc in new HashSet<DynamicViewController>(dynamicViews))
            {
                // Don't we destry popups, popups are like most mails, there are important
                if (dvc is Toolbox.UI.Popup.PopupController)
                    continue;

                dvc.Destroy();
                dynamicViews.Remove(dvc);
            }
        }

        /// <summary>Enables the Login GUI.</summary>
        public LoadingStatus EnableLoginGUI(Action onControllerEnabled = null)
        {
            // Goes through EnableStandardLoginGUI and wraps the parameterless callback, ignoring
            // the typed controller argument.
            return EnableStandardLoginGUI(a =>               
            {
                if (onControllerEnabled != null)
                    onControllerEnabled();
            });
        }

        public LoadingStatus EnableGuestLoginGUI(Action<GuestLoginUI2DController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            // T is inferred from the callback's declared type, so this call also works when the
            // callback is null.
            return EnableViewController(onControllerEnabled);
        }

        public LoadingStatus EnableStandardLoginGUI(Action<Login2DUIController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController<Login2DUIController>(onControllerEnabled);
        }

        public LoadingStatus EnableDevLoginGUI(Action<DevLoginViewController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController(onControllerEnabled);
        }

        /// <summary>Enables main menu GUI.</summary>
        public LoadingStatus EnableMainMenuGUI(Action<MainMenu2DUIController> onControllerEnabled = null)
        {
            // Like the other screen methods, this destroys enabled views and non-popup dynamic
            // views before enabling the main menu.
            DestroyEnabledUIs();

            return EnableViewController<MainMenu2DUIController>(onControllerEnabled);
        }

        public LoadingStatus EnablePanel<T>(Action<T> onControllerEnabled = null, Action onControllerDisabled = null) where T : ViewController
        {
            // Lowers the global counter before loading starts and raises it once the panel is
            // enabled, so if loading never completes the counter stays lowered. Other UIs are not
            // destroyed, so the panel opens over the current screen.
            SetWholeGuiEnabled(false);

            return EnableViewController<T>(controller =>
            {
                if (onControllerDisabled != null)
                {
                    Action<ViewController> disabledCallback = null;
                    // The handler unsubscribes itself on its first run, so onControllerDisabled
                    // fires once per EnablePanel call.
                    disabledCallback = a =>
                    {
                        controller.OnControllerDisabled -= disabledCallback;
                        onControllerDisabled();
                    };
                    controller.OnControllerDisabled += disabledCallback;
                }
                SetWholeGuiEnabled(true);
                if (onControllerEnabled != null)
                    onControllerEnabled(controller);
            });
        }

        public void DisablePanel<T>() where T : ViewController
        {
            // The indexer throws KeyNotFoundException for an unregistered T, and Destroy is called
            // whether or not the panel is enabled.
            registeredViews[typeof(T)].Destroy();
        }

        public void EnableResourcesShopPanel()
        {
            EnablePanel<ResourcesShopPanelUI2DController>();
        }

        public void EnableCreditsShopPanel()
        {
            EnablePanel<CreditsShopPanelUI2DController>();
        }

        public LoadingStatus EnableOpponentMatchingGUI(Action<OpponentMatchingUI2DController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController<OpponentMatchingUI2DController>(onControllerEnabled);
        }


        /// <summary>Enables the Mech Choose For Fight popup scene.</summary>
        public LoadingStatus EnableMechChooseForFightGUI(Action<MechChooseForFight2DUIController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController<MechChooseForFight2DUIController>(onControllerEnabled);
        }

        /// <summary>Enables the hangar scene.</summary>
        public LoadingStatus EnableHangarGUI(Action<Hangar2DUIController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController<Hangar2DUIController>(onControllerEnabled);
        }

        /// <summary>Enables patcher scene.</summary>
        public LoadingStatus EnablePatcherGUI(Action<PatcherViewController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController(onControllerEnabled);
        }

        /// <summary>Enables profiling UI</summary>
        public LoadingStatus EnableProfiler()
        {
            // There is no DestroyEnabledUIs call, so the profiler opens on top of whatever is
            // already shown.
            return EnableViewController<ProfilingViewController>();
        }

        /// <summary>Enables galatic war scene.</summary>
        public LoadingStatus EnableGalacticWarGUI(Action<GalacticWarUI2DController> onControllerEnabled = null)
        {
            DestroyEnabledUIs();

            return EnableViewController(onControllerEnabled);
        }

        /// <summary>Enables the battle scene.</summary>
        public LoadingStatus ShowPvpBattleUI(Action<PvPBattle2DUIController> onControllerEnabled)
        {
            // Unlike the other screen methods, this callback parameter has no default and must be
            // passed, though it may be null.
            DestroyEnabledUIs();

            return EnableViewController(onControllerEnabled);
        }
    }
}
