/*
 * Sub views enable synchronously: Enable runs the enable hook, turns on child and dynamic
 * controllers, invokes the callback with the current UIView and returns an already-completed
 * loading status. Initialize and Destroy register and unregister with mechGame.
 */
using Toolbox.Util.Resources;
using UnityEngine;
using System;

namespace UI.View
{
    public abstract class SubViewController : ViewController
    {
        public override LoadingStatus Enable(Action<UIView> onViewEnabled = null)
        {
            Update3duiCameraControl(false, false);
            OnEnabled();
            EnableSubViewsControllers();
            EnableDynamicViewControllers();


            // enabled becomes true only after the hook and the child controllers have run.
            enabled = true;


            if (onViewEnabled != null)
            {
                onViewEnabled(UIView);
            }
            return LoadingStatus.COMPLETED_LOADING_STATUS("SubViewController:" + GetType().FullName);
        }

        public override void Disable()
        {
            // The enabled guard makes a second Disable do nothing.
            if (enabled)
            {
                DisableSubViewsControllers();
                // Clearing UIView here makes ViewFilePath report the not-set notice until a view
                // is set again.
                UIView = null;
                enabled = false;
                OnDisabled();
                Update3duiCameraControl(true, false);
            }
        }

        public override void Initialize()
        {
            InitializeController();
            mechGame.RegisterSubViewController(this);
        }

        public override void Destroy()
        {
            base.Destroy();
            mechGame.RemoveSubViewController(this);
        }

        /// <summary>
        /// Gets the name of this Sub View Controller's UIView, or a notice when no UIView is set.
        /// </summary>
        public override string ViewFilePath
        {
            get
            {
                return UIView == null ? GetType().Name + " UIView Not Set!" : UIView.name;
            }
        }
    }

    /// <summary>
    /// Pairs a sub view controller with an untyped view element object.
    /// </summary>
    public struct SubViewControllerInfo
    {
        public SubViewController controller;
        public object viewElement;

        public SubViewControllerInfo(SubViewController controller, object viewElement)
        {
            this.controller = controller;
            this.viewElement = viewElement;
        }
    }
}
