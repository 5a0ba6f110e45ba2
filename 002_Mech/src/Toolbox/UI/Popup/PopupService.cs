using Toolbox.DependencyInjection;
using UnityEngine;
using System.Collections.Generic;

namespace Toolbox.UI.Popup
{
    /// <summary>
    /// Module Service for Displaying Popups, handles queueing clearing etc automatically, works with existing
    /// UIService and its Modal Popup manager.
    /// </summary>
    public abstract class PopupService : InitializeDependency
    {
        [Inject]
        protected ViewControllerFactory viewControllerFactory;

        /// <summary>
        /// The Layer ID of the Popup UI Camera.
        /// </summary>
        private int popupCameraLayerId;

        public bool IsDisplayingPopup
        {
            get { return ActivePopup != null; }
        }

        public bool IsDisplayingPopupOfType<T>() where T : PopupController
        {
            return ActivePopup is T;
        }

        /// <summary>
        /// Current Active Popup.
        /// </summary>
        internal PopupController ActivePopup;

        /// <summary>
        /// A list of Popups Controllers waiting to be shown.
        /// </summary>
        private List<PopupController> PopupQueue = new List<PopupController>();

        /// <summary>
        /// List of Active UI Camera Layers.
        /// </summary>
        private readonly List<int> activeGUICameras = new List<int>();

        public virtual void Initialize()
        {
            // The popup camera's layer is left out of the list of cameras turned off while a popup
            // shows.
            popupCameraLayerId = LayerMask.NameToLayer("Mech_Upper");
        }

        /// <summary>
        /// Updates List Of Active GUI Cameras.
        /// </summary>
        private void UpdateActiveGUICameras()
        {
            activeGUICameras.Clear();
            var uiCameras = Object.FindSceneObjectsOfType(typeof (UICamera));
            foreach (UICamera uiCamera in uiCameras)
            {
                if (uiCamera.gameObject.layer != popupCameraLayerId)
                {
                    activeGUICameras.Add(uiCamera.gameObject.layer);
                }
            }
        }

        public void CloseDisplayedPopup()
        {
            if (IsDisplayingPopup)
            {
                // Destroying the popup is expected to raise OnControllerDisabled, which moves on
                // to the next queued popup.
                ActivePopup.Destroy();
            }
        }

        public void DisplayCustomPopup(PopupController popupController)
        {
            AttemptDisplayPopup(popupController);
        }
       


        protected void ForceDisplayPopup(PopupController popupController, System.Action<UIView> onLoadedCallback = null)
        {
            if (onLoadedCallback != null)
            {
                popupController.ExecuteWhenLoaded(onLoadedCallback);
            }

            if (IsDisplayingPopup)
            {
                // The current popup is destroyed rather than queued, so it is not shown again.
                ActivePopup.OnControllerDisabled -= OnPopupClosed;
                ActivePopup.Destroy();
                EnableActiveGUICameras(true);
            }

            SetActivePopup(popupController);
        }

        protected void AttemptDisplayPopup(PopupController popupController, System.Action<UIView> onLoadedCallback = null)
        {
            if (onLoadedCallback != null)
            {
                popupController.ExecuteWhenLoaded(onLoadedCallback);
            }

            if (IsDisplayingPopup)
            {
                Debug.Log("Added popup to queue");
                PopupQueue.Add(popupController);
            }
            else
            {
                SetActivePopup(popupController);
            }
        }

        private void SetActivePopup(PopupController popupController)
        {
            EnableActiveGUICameras(false);
            // ActivePopup is set before Enable, so IsDisplayingPopup is already true for any popup
            // requested during Enable.
            ActivePopup = popupController;
            popupController.Enable();
            // Each activation subscribes once. OnPopupClosed unsubscribes, which keeps the handler
            // from being added twice.
            popupController.OnControllerDisabled += OnPopupClosed;
        }

        /// <summary>
        /// Hook used to display the next popup once the current one is closed.
        /// </summary>
        /// <param name="viewController"></param>
        private void OnPopupClosed(ViewController viewController)
        {
            Debug.Log("OnPopupClosed called!");
            viewController.OnControllerDisabled -= OnPopupClosed;
            // The cameras turned off when this popup opened are turned back on before the next
            // popup turns them off again.
            EnableActiveGUICameras(true);
            // A popup left on screen by a popup forced over it closes alone; the queue goes on
            // only from the active popup.
            if (viewController != ActivePopup)
            {
                return;
            }

            if (PopupQueue.Count > 0)
            {
                var popupController = PopupQueue[0];

                Debug.Log($"[PopupService] Popup {viewController.ViewFilePath} Closed! Enabling queued popup {popupController.ViewFilePath}");
                // The next popup is activated before it is removed from the queue. Queued popups
                // run first in, first out.
                SetActivePopup(popupController);
                PopupQueue.RemoveAt(0);
            } else
            {
                ActivePopup = null;
            }
        }

        /// <summary>
        /// Enables/Disabled all GUI CAmeras Currently Displaying when a popup is opened/closed.
        /// </summary>
        /// <param name="enabled"></param>
        private void EnableActiveGUICameras(bool enabled)
        {
            if (!enabled) // rebuild when disabled!
            {
                // The camera list is rebuilt only when disabling. Enabling restores exactly the
                // cameras that were turned off.
                UpdateActiveGUICameras();
            }

            foreach (var activeGUICamera in activeGUICameras)
            {
                Mech.SceneControllers.UICameraControl.Enable(activeGUICamera, enabled);
            }
        }

        /// <summary>
        /// Remove all popup queue items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        protected void RemoveFromPopupQueue<T>() where T : PopupController
        {
            // Matches are collected first, because removing items while enumerating the queue
            // would throw.
            var instancesFromPopupQueue = new List<PopupController>();
            foreach (PopupController popupController in PopupQueue)
            {
                if (popupController is T)
                {
                    instancesFromPopupQueue.Add(popupController);
                }
            }

            foreach (PopupController instanceFromPopupQueue in instancesFromPopupQueue)
            {
                PopupQueue.Remove(instanceFromPopupQueue);
            }
        }

        internal void ForceShowPopup(PopupController popupController, bool cancelCurrentPopup = false)
        {
            if (ActivePopup != popupController)
            {
                if (!cancelCurrentPopup && ActivePopup != null)
                {
                    var activePopup = ActivePopup;
                    // The displaced popup is disabled and put back at the front of the queue, so
                    // it comes back right after the forced popup closes.
                    ActivePopup.OnControllerDisabled -= OnPopupClosed;
                    ActivePopup.Disable();
                    EnableActiveGUICameras(true);
                    PopupQueue.Insert(0, activePopup);
                }
                SetActivePopup(popupController);
            }
        }
    }
}
