/*
 * Runs the 3D hangar: on enable it loads the hangar prefab and an empty mech, keeps one mech
 * parented on the mech slot, and wires the four part buttons to move the camera onto that part.
 * The mech may be set before the prefab arrives. So it is parented either in OnSceneInstantiated
 * or in Setup3DMech, whichever finds both present. Disabling destroys the scene object and the
 * empty mech.
 */
using Mech.GameData;
using Mech.MechGenerator;
using Mech.Model.MechParts;
using Mech.StaticData;
using System;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Util.Resources;
using UnityEngine;
using Mech.UI.Views.Hangar;

namespace Mech.SceneControllers
{
	public class HangarSceneController : SceneController
	{
		private const string SCENE_PREFAB = "Scene3DPrefabs/Hangar/HangarScene";
		private const string ANIMATION_LIFT_UP = "HangarLiftUpAnimation";
		private const string ANIMATION_LIFT_DOWN = "HangarLiftDownAnimation";

		[Inject]
		private SYRINIAResources resources;
		[Inject]
		private Hangar2DUIController hangar2DuiController;
		[Inject]
		private Mech3DFactory mech3DFactory;
		[Inject]
		private MechGuiService guiService;

		private GameObject hangarSceneGO;
		private HangarSceneConfig hangarSceneConfig;
		private HangarCameraController cameraController;

		private Mech3D activeMech;
		private Mech3D emptyMech;

		private bool isViewingMechPart;

		protected override LoadingStatus OnEnable()
		{
			// Loading starts only when no scene object exists; the empty-mech load is attached as
			// a child status, and the empty mech is set up hidden. If the scene already exists, a
			// completed status is returned at once.
			return hangarSceneGO == null
				? resources
					.Instantiate<GameObject>(SCENE_PREFAB, OnSceneInstantiated)
					.SetChildLoadingStatus(mech3DFactory.CreateEmptyMech3D(mech3D =>
					{
						emptyMech = mech3D;
						Setup3DMech(emptyMech, false);
					}))
				: LoadingStatus.COMPLETED_LOADING_STATUS("HangarSceneController:HangarLoader");
		}

		protected override void OnDisable()
		{
			if (hangarSceneGO != null)
			{
				if (activeMech != null)
				{
					// The empty mech is only dropped from activeMech, since it is destroyed just
					// below; a player mech is hidden instead.
					if (activeMech == emptyMech)
					{
						activeMech = null;
					}
					else
					{
						activeMech.SetActive(false);
					}
				}
				
				UnityEngine.Object.Destroy(hangarSceneGO);
				emptyMech.Destroy();
				emptyMech = null;
				hangarSceneGO = null;
			}
		}

		private void OnSceneInstantiated(GameObject gameObject)
		{
			hangarSceneGO = gameObject;
			hangarSceneConfig = hangarSceneGO.GetComponent<HangarSceneConfig>();
			cameraController = hangarSceneGO.GetComponentInChildren<HangarCameraController>();
			cameraController.UpdateCameraViewPosition(MechPartsEquipSlot.NONE);
			
			// A mech chosen before the prefab finished loading is parented now.
			if (activeMech != null)
			{
				SetupActiveMech();
			}

			InitializeDependency3dUIHandlers();

			// If Enabled is false by the time the prefab arrives, the object is kept but hidden.
			if (!Enabled)
			{
				hangarSceneGO.SetActive(false);
			}
		}

		public void InitializeDependency3dUIHandlers()
		{			
			UIEventListener.Get(hangarSceneConfig.Legs.gameObject).onClick += (a) =>
				{
					// Each button acts only when no part is being viewed, the UI is enabled and
					// the 2D controller accepts the selection. The camera then stays on that part
					// until StopViewingMechPart.
					if (!isViewingMechPart && guiService.IsUiEnabled && hangar2DuiController.LegsSelected())
					{
						UpdateCameraToViewMechPart(MechPartsEquipSlot.LEGS);
					}
				};
			
			UIEventListener.Get(hangarSceneConfig.Torso.gameObject).onClick += (a) =>
				{
					if (!isViewingMechPart && guiService.IsUiEnabled && hangar2DuiController.TorsoSelected())
					{
						UpdateCameraToViewMechPart(MechPartsEquipSlot.TORSO);
					}
				};

			UIEventListener.Get(hangarSceneConfig.LeftArm.gameObject).onClick += (a) =>
				{
					if (!isViewingMechPart && guiService.IsUiEnabled && hangar2DuiController.LeftArmSelected())
					{
						UpdateCameraToViewMechPart(MechPartsEquipSlot.LEFT_ARM);
					}
				};

			UIEventListener.Get(hangarSceneConfig.RightArm.gameObject).onClick += (a) =>
				{
					if (!isViewingMechPart && guiService.IsUiEnabled && hangar2DuiController.RightArmSelected())
					{
						UpdateCameraToViewMechPart(MechPartsEquipSlot.RIGHT_ARM);
					}
				};
		}
		
		private void UpdateCameraToViewMechPart(MechPartsEquipSlot mechPartsEquipSlot)
		{
			this.isViewingMechPart = true;
			cameraController.UpdateCameraViewPosition(mechPartsEquipSlot);
		}

		public void StopViewingMechPart()
		{
			this.isViewingMechPart = false;
			cameraController.UpdateCameraViewPosition(MechPartsEquipSlot.NONE);
		}

		public void SpawnEmptyMech()
		{
			Setup3DMech(emptyMech);
		}

		public void SpawnMech(PlayerMech playerMech)
		{
			// A mech assembled just now is shown once its model has loaded.
			playerMech.OnMech3DLoaded += () => Setup3DMech(playerMech.Mech3D);
		}

		private void Setup3DMech(Mech3D mech3d, bool setActive = true)
		{
			// Only one mech is shown: the previous one is hidden before the new one takes its
			// place.
			if (activeMech != null)
			{
				activeMech.SetActive(false);
			}

			this.activeMech = mech3d;

			mech3d.SetActive(setActive);
			
			mech3d.LaunchAnimation("Hanger_Idle", 0.75f, 1.0f);

			// Before the prefab has loaded there is no slot to parent to; OnSceneInstantiated does
			// it later.
			if (hangarSceneConfig != null)
			{
				SetupActiveMech();
			}
		}
		
		private void SetupActiveMech()
		{
			// The mech is reparented under the slot and reset to its origin with no rotation, so
			// the slot alone sets its pose.
			activeMech.BaseMechObject.transform.parent = hangarSceneConfig.MechSlot.transform;

			activeMech.BaseMechObject.transform.localPosition = Vector3.zero;
			activeMech.BaseMechObject.transform.localRotation = Quaternion.identity;
		}

		public void SetEmptyMechItem(MechPartTemplate partTemplate, Color32 color, MechPartsEquipSlot equipSlot)
		{
			emptyMech.UpdateMechPart(partTemplate, color, equipSlot);
		}

		public void ResetEmptyMech()
		{
			// Each of the four equip slots gets its empty template in the default color.
			this.SetEmptyMechItem(StaticMechPartTemplates.EMPTY_LEFT_ARM_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR, MechPartsEquipSlot.LEFT_ARM);
			this.SetEmptyMechItem(StaticMechPartTemplates.EMPTY_RIGHT_ARM_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR, MechPartsEquipSlot.RIGHT_ARM);
			this.SetEmptyMechItem(StaticMechPartTemplates.EMPLTY_LEGS_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR, MechPartsEquipSlot.LEGS);
			this.SetEmptyMechItem(StaticMechPartTemplates.EMPTY_TORSO_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR, MechPartsEquipSlot.TORSO);
		}

		public void LiftUp()
		{
			this.hangarSceneConfig.LiftAnimation.Play(ANIMATION_LIFT_UP);
		}

		public void LiftDown()
		{
			this.hangarSceneConfig.LiftAnimation.Play(ANIMATION_LIFT_DOWN);
		}
	}
}
