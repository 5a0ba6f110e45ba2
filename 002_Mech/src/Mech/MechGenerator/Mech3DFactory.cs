/*
 * Builds 3D mechs asynchronously from four part templates and colors: legs, left arm, right arm
 * and torso. LoadMech creates an empty mech object under a shared container. It then starts
 * resource loads for each part and its animations, plus a blob shadow and a skill effects object,
 * and attaches each load as a child of one loading status. A coroutine waits for that status, then
 * creates the controller, initializes the mech and calls the caller's callback. UpdateMech3D is
 * also used to swap one part on an existing mech. The leg type chosen by the legs decides the
 * folder that every animation is loaded from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using Toolbox.Util.Resources;
using Mech.AssetBundle;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Util;
using UnityEngine;

namespace Mech.MechGenerator
{
    public class Mech3DFactory
    {
        /// <summary>
        /// Name of the GameObject that every created mech is parented under.
        /// </summary>
        private const string DISABLED_MECH_CONTAINER_NAME = "_DisabledMechs";

        private const string BLOB_SHADOW_PATH = "Characters/Addons/BlobShadow";
        private const string SKILL_EFFECTS_PATH = "Characters/Effects/Effects";
        
        private const string MECH_ARM_PATH = "Characters/arm/{0}";
        private const string MECH_LEGS_PATH = "Characters/legs/{0}";
        private const string MECH_TORSO_PATH = "Characters/torso/{0}";

        /// <summary>
        /// {0} is the leg type string and {1} is the animation name. For example, leg type "Xy" and
        /// animation "Walk" give "Characters/Animations/Xy/Xy_Walk".
        /// </summary>
        private const string ANIMATION_PATH = "Characters/Animations/{0}/{0}_{1}";

        /// <summary>
        /// Appended after the attack animation name for the left arm, both when loading and when
        /// removing. For example, "Punch" becomes "Punch_Mirror".
        /// </summary>
        internal const string LEFT_ARM_ANIMATION_PREFIX = "_Mirror";

        [Inject]
        private HBGResources hbgResources;

        [Inject]
        private StaticDataLoader staticDataLoader;

        [Inject]
        internal MonoBehaviourWrapper MonoBehaviourWrapper;

        [Inject]
        private ViewControllerFactory viewControllerFactory;

        /// <summary>
        /// Incremented once per LoadMech call and passed to Mech3D as its number; it is also used
        /// in the GameObject name.
        /// </summary>
        private int mechCounter = 0;

        /// <summary>
        /// Created lazily by CreateMechGameObject on the first mech and reused for all later mechs.
        /// </summary>
        private GameObject disabledMechsContainer;

        /// <summary>
        /// Builds a mech from the static empty-part templates, each with the default item color.
        /// </summary>
        public LoadingStatus CreateEmptyMech3D(Action<Mech3D> onMech3DLoaded)
        {
            return LoadMech(StaticMechPartTemplates.EMPTY_LEFT_ARM_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR,
                StaticMechPartTemplates.EMPTY_RIGHT_ARM_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR,
                StaticMechPartTemplates.EMPLTY_LEGS_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR,
                StaticMechPartTemplates.EMPTY_TORSO_TEMPLATE, MechPart.DEFAULT_ITEM_COLOR, onMech3DLoaded);
        }

        public LoadingStatus CreateMech3D(Mech.Model.MechParts.Mech mech, Action<Mech3D> onMech3DLoaded)
        {
            return LoadMech(mech.LeftArm.Template, mech.LeftArm.Color,
                mech.RightArm.Template, mech.RightArm.Color,
                mech.Legs.Template, mech.Legs.Color,
                mech.Torso.Template, mech.Torso.Color, onMech3DLoaded);
        }

        /// <summary>
        /// The casts require each id to refer to a template of the matching kind: arm templates for
        /// both arms and a legs template for the legs.
        /// </summary>
        public LoadingStatus CreateMech3D(int leftArmTemplateId, Color32 leftArmColor,
            int rightArmTemplateId, Color32 rightArmColor,
            int legsTemplateId, Color32 legsColor,
            int torsoTemplateId, Color32 torsoColor, Action<Mech3D> onMech3DLoaded)
        {
            ArmMechPartTemplate leftArmTemplate = (ArmMechPartTemplate) staticDataLoader.DATA.MechPartsData.ItemList[leftArmTemplateId];
            ArmMechPartTemplate rightArmTemplate = (ArmMechPartTemplate) staticDataLoader.DATA.MechPartsData.ItemList[rightArmTemplateId];
            LegsMechPartTemplate legsTemplate = (LegsMechPartTemplate) staticDataLoader.DATA.MechPartsData.ItemList[legsTemplateId];
            MechPartTemplate torsoTemplate = (MechPartTemplate) staticDataLoader.DATA.MechPartsData.ItemList[torsoTemplateId];

            return LoadMech(leftArmTemplate, leftArmColor,
                rightArmTemplate, rightArmColor,
                legsTemplate, legsColor,
                torsoTemplate, torsoColor, onMech3DLoaded);
        }

        /// <summary>
        /// Returns at once; the returned status reports 0.95 progress until
        /// FinalizePostLoadingTasks has run the callback.
        /// </summary>
        private LoadingStatus LoadMech(ArmMechPartTemplate leftArmTemplate, Color32 leftArmColor,
            ArmMechPartTemplate rightArmTemplate, Color32 rightArmColor,
            LegsMechPartTemplate legsTemplate, Color32 legsColor,
            MechPartTemplate torsoTemplate, Color32 torsoColor, Action<Mech3D> onMech3DLoaded)
        {
            // Arguments are evaluated left to right: mechCounter++ passes the old value, and
            // CreateMechGameObject then runs with the incremented counter. It also creates
            // disabledMechsContainer if needed before its transform is read as the last argument.
            // For example, the first mech gets number 0 and is named "MECH-BAMF-1".
            Mech3D mech3D = new Mech3D(this, mechCounter++, CreateMechGameObject(), disabledMechsContainer.transform);

            Debug.Log(string.Format("Creating mech3d! leftArm={0} rightArm={1} legs={2} torso={3}", leftArmTemplate.Name, rightArmTemplate.Name, legsTemplate.Name, torsoTemplate.Name));

            // Starts as a completed status and serves as the parent for the part, shadow and
            // effects loads. FinalizePostLoadingTasks polls its IsDone.
            LoadingStatus mechElementsLoadingStatus = LoadingStatus.COMPLETED_LOADING_STATUS("MechElementsLoadingStatus");
            LoadMechParts(mechElementsLoadingStatus, mech3D, leftArmTemplate, leftArmColor, rightArmTemplate, rightArmColor, legsTemplate, legsColor, torsoTemplate, torsoColor);

            mechElementsLoadingStatus.SetChildLoadingStatus(hbgResources.Instantiate(BLOB_SHADOW_PATH, delegate (GameObject blobShadow)
            {
                mech3D.SetBlobShadowObject(blobShadow);
            }));

            mechElementsLoadingStatus.SetChildLoadingStatus(hbgResources.Instantiate(SKILL_EFFECTS_PATH, delegate (GameObject effects)
            {
                // Parents the effects under the mech's base object and zeroes the local position,
                // so the effects sit at the mech's origin.
                effects.transform.parent = mech3D.BaseMechObject.transform;
                effects.transform.localPosition = Vector3.zero;

                mech3D.SetEffectsObject(effects);
            }));

            // Wrapping the element status in a parent set to 0.95 keeps the returned status short
            // of complete until post-loading finishes.
            LoadingStatus loadingStatus = CreateParentLoadingStatus();
            loadingStatus.SetChildLoadingStatus(mechElementsLoadingStatus);
            
            MonoBehaviourWrapper.StartCoroutine(FinalizePostLoadingTasks(mech3D, loadingStatus, mechElementsLoadingStatus, onMech3DLoaded));

            return loadingStatus;
        }

        private GameObject CreateMechGameObject()
        {
            // On the first call, creates the shared container and places it at (1000, 1000, 1000).
            if (disabledMechsContainer == null)
            {
                disabledMechsContainer = new GameObject(DISABLED_MECH_CONTAINER_NAME);
                disabledMechsContainer.transform.position = new Vector3(1000, 1000, 1000);
            }

            GameObject mechObject = new GameObject("MECH-BAMF-" + mechCounter);

            // The rotator is added disabled, with Y rotation preselected, so spinning can be
            // switched on later without further setup.
            var constantRotator = mechObject.AddComponent<GameObjectConstantRotator>();
            constantRotator.enabled = false;
            constantRotator.RotateY = true;

            mechObject.transform.parent = disabledMechsContainer.transform;
            return mechObject;
        }
        
        private LoadingStatus CreateParentLoadingStatus()
        {
            return new LoadingStatus("Mech3DFactory:ParentLoadingStatus", null) {Progress = 0.95f};
        }

        /// <summary>
        /// Adds one child loading status per common animation template, with paths in the folder
        /// for the given leg type. Each loaded container is registered on the mech.
        /// </summary>
        private void LoadCommonAnimations(LoadingStatus loadingStatus, Mech3D mech3D, string legTypeString)
        {
            foreach (AnimationTemplate template in staticDataLoader.DATA.CommonAnimations.Animations)
            {
                loadingStatus.SetChildLoadingStatus(hbgResources.Instantiate<AnimationContainer>(string.Format(ANIMATION_PATH, legTypeString, template.Name), delegate (AnimationContainer animationContainer)
                {
                    mech3D.RegisterAnimation(animationContainer);
                }));
            }
        }

        /// <summary>
        /// Checks IsDone once per frame. The controller is assigned before Initialize and before
        /// the callback, so the callback receives a mech that has its controller. Full progress is
        /// set only after the callback.
        /// </summary>
        private IEnumerator FinalizePostLoadingTasks(Mech3D mech3D, LoadingStatus loadingStatus, LoadingStatus mechElementsLoadingStatus, Action<Mech3D> onMech3DLoaded)
        {
            while (!mechElementsLoadingStatus.IsDone)
            {
                yield return 0;
            }

            mech3D.Controller = new Mech3DController(mech3D, viewControllerFactory, MonoBehaviourWrapper);
            mech3D.Initialize();

            onMech3DLoaded(mech3D);

            loadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
        }

        /// <summary>
        /// Legs are loaded first because LoadLegsAnimation sets ActiveLegType, and the arm
        /// animation paths built next read that leg type.
        /// </summary>
        private void LoadMechParts(LoadingStatus loadingStatus, Mech3D mech3D, MechPartTemplate leftArmTemplate, Color32 leftArmColor, MechPartTemplate rightArmTemplate, Color32 rightArmColor, MechPartTemplate legsTemplate, Color32 legsColor, MechPartTemplate torsoTemplate, Color32 torsoColor)
        {
            loadingStatus.SetChildLoadingStatus(UpdateMech3D(mech3D, legsTemplate, legsColor, MechPartsEquipSlot.LEGS));
            loadingStatus.SetChildLoadingStatus(UpdateMech3D(mech3D, leftArmTemplate, leftArmColor, MechPartsEquipSlot.LEFT_ARM));
            loadingStatus.SetChildLoadingStatus(UpdateMech3D(mech3D, rightArmTemplate, rightArmColor, MechPartsEquipSlot.RIGHT_ARM));
            loadingStatus.SetChildLoadingStatus(UpdateMech3D(mech3D, torsoTemplate, torsoColor, MechPartsEquipSlot.TORSO));
        }

        /// <summary>
        /// Picks the prefab path by slot. Arms and legs also start animation loads. When an
        /// animation load exists, the part's load is attached to it as a child and the result of
        /// that call is returned. Otherwise only the part's load is returned.
        /// </summary>
        internal LoadingStatus UpdateMech3D(Mech3D mech3D, MechPartTemplate mechPartTemplate, Color32 color, MechPartsEquipSlot equipEquipSlot)
        {
            string mechPartPath = string.Empty;
            LoadingStatus animationLoadingStatus = null;

            switch (equipEquipSlot)
            {
                case MechPartsEquipSlot.TORSO:
                    mechPartPath = string.Format(MECH_TORSO_PATH, mechPartTemplate.Name);
                    break;

                case MechPartsEquipSlot.LEFT_ARM:
                case MechPartsEquipSlot.RIGHT_ARM:
                    mechPartPath = string.Format(MECH_ARM_PATH, mechPartTemplate.Name);
                    animationLoadingStatus = LoadArmAnimation(mech3D, equipEquipSlot, (ArmMechPartTemplate)mechPartTemplate);
                    break;

                case MechPartsEquipSlot.LEGS:
                    mechPartPath = string.Format(MECH_LEGS_PATH, mechPartTemplate.Name);
                    animationLoadingStatus = LoadLegsAnimation(mech3D, (LegsMechPartTemplate)mechPartTemplate);
                    break;

                default:
                    Debug.LogError("PartPosition : " + equipEquipSlot + " not handled!");
                    break;
            }

            LoadingStatus mechPartLoadingStatus = hbgResources.Instantiate(mechPartPath, delegate (GameObject mechPart)
            {
                // Cuts the instantiated name at the first '(' to drop Unity's "(Clone)" suffix, so
                // "arm_a(Clone)" becomes "arm_a". The name must contain '(' or Substring throws.
                mechPart.name =  mechPart.name.Substring(0,mechPart.name.IndexOf('('));
                // The color is applied when the MechPartObject is constructed, and the part is
                // registered in its slot.
                mech3D.AddMechPart(new MechPartObject(mechPartTemplate, mechPart, color), equipEquipSlot);
            });

            return animationLoadingStatus == null ? mechPartLoadingStatus : animationLoadingStatus.SetChildLoadingStatus(mechPartLoadingStatus);
        }

        /// <summary>
        /// Loads animations only when no leg type is set yet or the leg type changes, and returns
        /// null otherwise. A new leg type reloads the common animations and forces a reload of the
        /// arm attack animations, because every animation path includes the leg type.
        /// </summary>
        private LoadingStatus LoadLegsAnimation(Mech3D mech3D, LegsMechPartTemplate newLegsPart)
        {
            LoadingStatus loadingStatus = null;

            if (!mech3D.HasActiveLegTypeDefined || mech3D.ActiveLegType != newLegsPart.LegType)
            {
                mech3D.ActiveLegType = newLegsPart.LegType;

                loadingStatus = LoadingStatus.COMPLETED_LOADING_STATUS("Mech3DFactory:LoadLegsAnimation");
                Debug.Log("Loading animation for mech: " + mech3D.ActiveLegType);
                LoadCommonAnimations(loadingStatus, mech3D, (StringUtil.UpperCaseFirstCharacter(newLegsPart.LegType.EnumToString())));

                UpdateArmPartAnimation(mech3D, loadingStatus, MechPartsEquipSlot.LEFT_ARM);
                UpdateArmPartAnimation(mech3D, loadingStatus, MechPartsEquipSlot.RIGHT_ARM);
            }

            return loadingStatus;
        }

        /// <summary>
        /// Does nothing for an arm slot the mech does not hold yet. force is true because the arm
        /// template is unchanged and only the leg-type folder differs.
        /// </summary>
        private void UpdateArmPartAnimation(Mech3D mech3D, LoadingStatus loadingStatus, MechPartsEquipSlot equipEquipSlot)
        {
            MechPartObject mechspart;
            if (mech3D.MechParts.TryGetValue(equipEquipSlot, out mechspart))
            {
                var template = (ArmMechPartTemplate)mechspart.PartTemplate;
                loadingStatus.SetChildLoadingStatus(LoadArmAnimation(mech3D, equipEquipSlot, template, true));
            }
        }

        /// <summary>
        /// Loads when the slot is empty, when the attack animation name differs from the current
        /// arm's, or when force is set; otherwise it returns null. The old arm's animations are
        /// removed before the new ones are requested.
        /// </summary>
        private LoadingStatus LoadArmAnimation(Mech3D mech3D, MechPartsEquipSlot equipEquipSlot, ArmMechPartTemplate newArmPart, bool force = false)
        {
            LoadingStatus loadingStatus = null;

            MechPartObject mechPartObject;
            if (!mech3D.MechParts.TryGetValue(equipEquipSlot, out mechPartObject) || ((ArmMechPartTemplate) mechPartObject.PartTemplate).AttackAnimation != newArmPart.AttackAnimation || force)
            {
                // When TryGetValue fails, the out value is null, so nothing is removed for an
                // empty slot.
                if (mechPartObject != null)
                {
                    var armMechPartTemplate = (ArmMechPartTemplate) mechPartObject.PartTemplate;
                    mech3D.RemoveAnimation(armMechPartTemplate.AttackAnimation + (equipEquipSlot == MechPartsEquipSlot.LEFT_ARM ? LEFT_ARM_ANIMATION_PREFIX : string.Empty));

                    // Only the right arm carries a skill animation, so only that slot removes and
                    // loads one.
                    if (equipEquipSlot == MechPartsEquipSlot.RIGHT_ARM)
                    {
                        mech3D.RemoveAnimation(armMechPartTemplate.SkillAnimation);
                    }
                }

                loadingStatus = hbgResources.Instantiate<AnimationContainer>(string.Format(ANIMATION_PATH, (StringUtil.UpperCaseFirstCharacter(mech3D.ActiveLegType.EnumToString())), (newArmPart.AttackAnimation + (equipEquipSlot == MechPartsEquipSlot.LEFT_ARM ? LEFT_ARM_ANIMATION_PREFIX : String.Empty))), delegate (AnimationContainer animationContainer)
                {
                    mech3D.RegisterAttackAnimation(animationContainer, equipEquipSlot);
                });

                if (equipEquipSlot == MechPartsEquipSlot.RIGHT_ARM)
                {
                    loadingStatus.SetChildLoadingStatus(hbgResources.Instantiate<AnimationContainer>(string.Format(ANIMATION_PATH, (StringUtil.UpperCaseFirstCharacter(mech3D.ActiveLegType.EnumToString())), newArmPart.SkillAnimation), delegate (AnimationContainer animationContainer)
                    {
                        mech3D.RegisterSkillAnimation(animationContainer);
                    }));
                }
            }
            return loadingStatus;
        }
    }
}
