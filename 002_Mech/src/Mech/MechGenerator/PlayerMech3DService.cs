/*
 * Subscribes to mech equip changes once Initialize runs and forwards them to the 3D model. Only
 * changes on a PlayerMech with a non-pilot part reach Mech3D.UpdateMechPart; pilot parts and other
 * mechs are ignored.
 */
using Toolbox.DependencyInjection;
using Mech.Model.MechParts;
using Mech.Util;

namespace Mech.MechGenerator
{
    /**
     *  Bridge between Mech and Mech3D Dependency.
     */
    public class PlayerMech3DService : InitializeDependency
    {
        [Inject]
        private GlobalEventDispatcher globalEventDispatcher;

        public void Initialize()
        {
            globalEventDispatcher.OnMechEquipChanged += OnMechEquipChanged;
        }

        private void OnMechEquipChanged(Model.MechParts.Mech mech, MechPart item, MechPartsEquipSlot equipEquipSlot)
        {
            var playerMech = mech as PlayerMech;
            if (playerMech != null && !item.MechPartTemplate.IsPilot())
            {
                var mech3D = playerMech.Mech3D;
                mech3D.UpdateMechPart(item.MechPartTemplate, item.Color, equipEquipSlot);
            }
        }
    }
}
