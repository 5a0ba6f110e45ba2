/*
 * Base for HUD elements that pin a 2D UI element to a building location on the ship currently
 * shown. Subclasses supply the element, the location on a ship config and the ship's slot count;
 * Index picks the slot. On enable and whenever a ship spawns, the element's UIFollow3DObject
 * target is set to that location, or cleared when Index is past the slot count. A despawn clears
 * the target.
 */
using System;
using Toolbox.DependencyInjection;
using UI.View;
using UnityEngine;
using Mech.SceneControllers;
using Toolbox;

namespace Mech.UI.Views.MainMenu.HUD
{
    public abstract class GoldBuildingHud2DUIController : SubViewController
    {

        [Inject]
        protected GlobalEventDispatcher ged;

        [Inject]
        protected MainMenuSceneController se;

        /// <summary>
        /// Zero-based slot index: with a slot count of 3, Index 0 to 2 follow a location and Index
        /// 3 clears the target.
        /// </summary>
        public int Index;

        protected abstract Enum GetHudGUIElement();

        protected abstract Transform GetHudLocation(Ship3DConfig shipConfig);

        protected abstract int GetSlotCount(Ship3DConfig shipConfig);

        protected override void OnEnabled()
        {
            base.OnEnabled();
            ged.OnShipDespawned += OnShipDespawned;
            ged.OnShipSpawned += OnShipSpawned;

            // Catches up when the ship spawned before this element was enabled, since that spawn
            // event was missed.
            if (se.CurrentShipConfig != null)
            {
                FindAndSetFollowedObject(se.CurrentShipConfig);
            }
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            ged.OnShipDespawned -= OnShipDespawned;
            ged.OnShipSpawned -= OnShipSpawned;
        }

        private void OnShipSpawned(Ship3DConfig shipConfig)
        {
            FindAndSetFollowedObject(shipConfig);
        }

        private void OnShipDespawned()
        {
            SetFollowed3DObject(null);
        }

        private void FindAndSetFollowedObject(Ship3DConfig shipConfig)
        {
            UIFollow3DObject follow3DObject = UIView.GetComponent<UIFollow3DObject>(GetHudGUIElement());
            // Out-of-range slots clear the target instead of calling GetHudLocation for a slot the
            // ship lacks.
            if (Index < GetSlotCount(shipConfig))
            {
                Transform buildingLocation = GetHudLocation(shipConfig);
                follow3DObject.Target = buildingLocation;
            }
            else
            {
                follow3DObject.Target = null;
            }
        }

        private void SetFollowed3DObject(Transform transform)
        {
            UIFollow3DObject follow3DObject = UIView.GetComponent<UIFollow3DObject>(GetHudGUIElement());
            follow3DObject.Target = transform;
        }
    }
}
