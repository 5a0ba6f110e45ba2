/*
 * Fills a mech card with the mech's name, a rank badge from its average rarity, a destroyed
 * overlay, the pilot item, a stats subview and a picture rendered by a camera into a texture.
 * Setting MechInBattle also sets Mech and the stats controller's battle HP. Setting Mech moves the
 * 3D-load subscription to the new mech, pushes pilot and stats data, then redraws. The Mech setter
 * uses pilotItemController, which exists only after OnEnabled has run. OnDisabled detaches the
 * load handler and drops the mech without redrawing.
 */
using Mech.Battle.Pvp;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.UI.UIScripts;
using Mech.UI.Views.Common;
using Mech.UI.Views.Hangar;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.Mech {

    public class Mech2DUIController : SubViewController {
        [Inject]
        private MechStats2DUIController mechStatsController;

        private ItemViewController pilotItemController;
        /// <summary>
        /// Drives the destroyed overlay; null for a mech shown outside battle, which is then never
        /// drawn as destroyed.
        /// </summary>
        private MechInBattle mechInBattle;

        public MechInBattle MechInBattle {
            get {
                return mechInBattle;
            }
            set {
                mechInBattle = value;
                // Goes through the Mech setter, so pilot, stats and picture refresh as well; a
                // null value clears the mech and sets battle HP to 0.
                Mech = mechInBattle == null ? null : mechInBattle.mech;
                mechStatsController.BattleHp = mechInBattle == null ? 0 : mechInBattle.Hp;
            }
        }

        private Model.MechParts.Mech mech;

        public Model.MechParts.Mech Mech {
            get {
                return mech;
            }
            set {
                // The handler is taken off the previous mech so that mech's later 3D load does not
                // redraw this card.
                if (mech != null) {
                    mech.OnMech3DLoaded -= InitializeMechPictureElements;
                }
                mech = value;

                pilotItemController.SetItemData(mech == null ? null : mech.Pilot, true);
                mechStatsController.mechStats = mech == null ? null : mech.MechStats;
                mechStatsController.UpdateUI();

                // Subscribes only while the 3D model is missing; if it is already loaded, UpdateUI
                // below sets up the picture directly.
                if (mech != null && mech.Mech3D == null) {
                    mech.OnMech3DLoaded += InitializeMechPictureElements;
                }

                UpdateUI();
            }
        }

        /// <summary>
        /// The stats subview is registered when the controller is initialized.
        /// </summary>
        protected override void InitializeController() {
            RegisterSubViews();
        }

        private void RegisterSubViews() {
            RegisterSubViewController(mechStatsController, MechCard2DUIElement.subview_mech_stats);
        }

        protected override void OnEnabled() {
            base.OnEnabled();

            pilotItemController = new ItemViewController(UIView.GetSubView(MechCard2DUIElement.pilot));
            Debug.LogWarning("Initializing pilot item controller " + pilotItemController);

            UpdateUI();
        }

        protected override void OnDisabled() {
            base.OnDisabled();
            // The field is cleared directly, bypassing the setter, so no redraw happens on
            // disable. The load handler is detached from the mech first.
            if (mech != null) {
                mech.OnMech3DLoaded -= InitializeMechPictureElements;
            }
            mech = null;
        }

        private void UpdateUI() {
            if (UIView != null && mech != null) {
                UIView.SetLabel(MechCard2DUIElement.lbl_mech_name, mech.Name)
                      .ExecuteOnComponents<RankViewController>(MechCard2DUIElement.rank_mech, controller => {
                           // If the average is fractional, the int cast truncates toward zero
                           // before conversion to Rarity, e.g. 2.7 becomes rarity 2.
                           int averageRarity = (int)mech.CalculateAverageRarity();
                           controller.SetRarity((Rarity)averageRarity);
                       });
                UpdateDestroyedState();
                InitializeMechPictureElements();
            }
        }

        /// <summary>
        /// Does nothing until the 3D model exists; it is called from UpdateUI and from the
        /// OnMech3DLoaded event.
        /// </summary>
        private void InitializeMechPictureElements() {
            if (mech.Mech3D != null) {
                GameObject camera = UIView.GetObject(MechCard2DUIElement.grp_mech_camera);
                if (camera == null) {
                    Debug.LogError("No grp_mech_camera");
                } else {
                    Camera mechCamera = camera.GetComponentInChildren<Camera>();
                    // The render texture is created only when the camera has none, 512 by 512 with
                    // a 16-bit depth buffer in RGB565, and is reused on later calls.
                    if (mechCamera.targetTexture == null) {
                        RenderTexture texture = new RenderTexture(512, 512, 16, RenderTextureFormat.RGB565);
                        mechCamera.targetTexture = texture;
                        UIView.SetTexture(MechCard2DUIElement.texture_mech, mechCamera.targetTexture);
                    }

                    mechCamera.enabled = false;
                    mechCamera.enabled = true;
                    // The camera group is moved to the mech's base object, so the render follows
                    // this mech.
                    camera.transform.position = mech.Mech3D.BaseMechObject.transform.position;
                }
            }
        }

        private void UpdateDestroyedState() {
            bool destroyed = mechInBattle != null && !mechInBattle.IsAlive();
            UIView.ShowElement(MechCard2DUIElement.grp_mech_destroyed, destroyed);
        }
    }
}
