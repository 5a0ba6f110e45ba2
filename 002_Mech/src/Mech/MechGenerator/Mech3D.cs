/*
 * Builds and drives one mech's 3D model: a base object under which one part object per equip slot
 * is parented, plus animation clips that are shared by every part's Animation components. Parts
 * arrive through AddMechPart and clips through RegisterAnimation and its attack and skill
 * wrappers. Before Initialize these are only recorded; Initialize then copies every recorded clip
 * onto every recorded Animation, and after that new parts and clips are wired up at once.
 * LaunchAnimation plays one alias on all parts' animators together, and the torso part hosts the
 * optional blob shadow and effects objects. Movement tweens the base along z, and SetActive
 * switches the mech between a parked state and an active scene state.
 */
using System.Collections.Generic;
using Mech.AssetBundle;
using Mech.Battle.Pvp;
using Mech.MechGenerator;
using Mech.Model.MechParts;
using Mech.SceneControllers.TaskExecution;
using Mech.StaticData;
using Toolbox.Util.Resources;
using UnityEngine;

namespace Mech.MechGenerator
{
    public class Mech3D
    {
        /// <summary>
        /// This is the bone path under the torso part that the shadow and effects objects are
        /// parented to.
        /// </summary>
        private const string MECH_BONE_MASTER_OBJECT_NAME = "Mech_Bone_Master/Bone_Mech_Pelvis";
        internal const float MOVEMENT_TIME_IN_SECONDS = 1.25f;
        /// <summary>
        /// Distance in units that counts as one unit of movement speed; see
        /// CalculatedMovementSpeed.
        /// </summary>
        private const float MOVEMENT_PER_ANIMATION = 10f;
        /// <summary>
        /// Multiplier applied to every speed passed to LaunchAnimation, so a speed of 1 plays clips
        /// at 1.2x.
        /// </summary>
        private const float ANIMATION_SPEED_TRANSFOMRATION = 1.2f;

        private readonly Mech3DFactory mech3DFactory;
        /// <summary>
        /// Holds every Animation component found under the current parts; LaunchAnimation drives
        /// all of them, and AddMechPart removes the entries of a replaced part.
        /// </summary>
        private readonly List<Animation> mechAnimationInstances = new List<Animation>();
        /// <summary>
        /// The z coordinate captured by SetupStartPosition; its sign decides the mech's side for
        /// GetDirection and IsLeftOpponent.
        /// </summary>
        private float startPosition;
        private readonly Transform disabledMechContainerTransform;

        private string rightArmAttackAnimation;
        private string leftArmAttackAnimation;
        private string skillAnimation;
        /// <summary>
        /// Registered clips keyed by clip name; that name is also the alias used on each Animation
        /// component.
        /// </summary>
        private readonly Dictionary<string, AnimationContainer> AnimationContainers = new Dictionary<string, AnimationContainer>();
        internal readonly Dictionary<MechPartsEquipSlot, MechPartObject> MechParts = new Dictionary<MechPartsEquipSlot, MechPartObject>();

        public readonly GameObject BaseMechObject;
        internal GameObject EffectsObject;
        private GameObject blobShadowObject;

        private bool activeLegTypeSet;
        private LegType activeLegType;

        /// <summary>
        /// False until Initialize runs; while false, new parts and clips are only recorded and not
        /// added to the Animation components.
        /// </summary>
        private bool initialized;
        private readonly int mechClientId;

        public Mech3D(Mech3DFactory mech3DFactory, int mechClientId, GameObject baseMechObject, Transform disabledMechContainerTransform)
        {
            this.mechClientId = mechClientId;
            this.mech3DFactory = mech3DFactory;
            this.BaseMechObject = baseMechObject;
            this.disabledMechContainerTransform = disabledMechContainerTransform;
            // Each mech is parked at its own x offset, e.g. client 3 at (30, 0, 0);
            // SetActive(false) restores the same offset locally inside the disabled container.
            BaseMechObject.transform.position = new Vector3(10 * mechClientId, 0, 0);
        }

        public bool HasActiveLegTypeDefined { get { return activeLegTypeSet; } }

        public LegType ActiveLegType
        {
            get { return activeLegType; }
            set
            {
                activeLegTypeSet = true;
                activeLegType = value;
            }
        }

        public void SetBlobShadowObject(GameObject blobShadowObject)
        {
            this.blobShadowObject = blobShadowObject;
            // The shadow may be set before or after the torso arrives: an existing torso gets it
            // now, and otherwise AddMechPart attaches it when a torso is added.
            if(MechParts.ContainsKey(MechPartsEquipSlot.TORSO))
            {
                AttachBlobShadowObject(MechParts[MechPartsEquipSlot.TORSO].GameObject);
            }           
        }

        public void SetEffectsObject(GameObject effectsObject)
        {
            this.EffectsObject = effectsObject;
            // Same ordering rule as the blob shadow: attach now if a torso exists, otherwise when
            // one is added.
            if (MechParts.ContainsKey(MechPartsEquipSlot.TORSO))
            {
                AttachEffectsObject(MechParts[MechPartsEquipSlot.TORSO].GameObject);
            }
        }

        private void AttachBlobShadowObject(GameObject parentObject)
        {
            if (blobShadowObject != null)
            {
                AttachGameObject(blobShadowObject, parentObject);
            }
        }

        private void AttachEffectsObject(GameObject parentObject)
        {
            if (EffectsObject != null)
            {
                AttachGameObject(EffectsObject, parentObject);
            }
        }

        private void AttachGameObject(GameObject objectToAttach, GameObject parentObject = null)
        {
            // The parent must be non-null and contain the pelvis bone path; the attached object is
            // then centred on that bone.
            objectToAttach.transform.parent = parentObject.transform.FindChild(MECH_BONE_MASTER_OBJECT_NAME);
            objectToAttach.transform.localPosition = Vector3.zero;
        }

        public void SetupStartPosition(Vector3 position)
        {
            this.BaseMechObject.transform.position = position;
            // Only z is kept; e.g. a position of (0, 0, -20) makes this a left-side mech for
            // IsLeftOpponent.
            startPosition = BaseMechObject.transform.position.z;
        }

        public Mech3DController Controller { get; internal set; }

        public Vector3 Position
        {
            get { return BaseMechObject.transform.position; }
            set { BaseMechObject.transform.position = value; }
        }

        public Quaternion Rotation
        {
            get { return BaseMechObject.transform.rotation; }
            set { BaseMechObject.transform.rotation = value; }
        }

        public LoadingStatus UpdateMechPart(MechPartTemplate mechPartTemplate, Color32 color, MechPartsEquipSlot partEquipPosition)
        {
            return mech3DFactory.UpdateMech3D(this, mechPartTemplate, color, partEquipPosition);
        }

        public void Destroy()
        {
            // Animated objects and clip containers are destroyed one by one before the base
            // object.
            foreach (Animation mechAnimationInstance in mechAnimationInstances)
            {
                Object.Destroy(mechAnimationInstance.gameObject);
            }
            foreach (AnimationContainer container in AnimationContainers.Values)
            {
                container.Destroy();
            }
            GameObject.Destroy(BaseMechObject);
        }

        public void SetColor(MechPartsEquipSlot equipSlot, Color32 color)
        {
            // Throws KeyNotFoundException if no part is equipped in that slot.
            MechParts[equipSlot].SetColor(color);
        }

        internal void AddMechPart(MechPartObject mechPartObject, MechPartsEquipSlot equipEquipSlot)
        {
            // The shadow and effects move onto the new torso before the old part is destroyed
            // below, so they are not destroyed along with it.
            if (equipEquipSlot == MechPartsEquipSlot.TORSO)
            {
                AttachBlobShadowObject(mechPartObject.GameObject);
                AttachEffectsObject(mechPartObject.GameObject);
            }
            if (MechParts.ContainsKey(equipEquipSlot))
            {
                // The replaced part's Animation components are dropped from the shared list before
                // its object is destroyed, so LaunchAnimation no longer drives them.
                MechPartObject mechPart = MechParts[equipEquipSlot];
                foreach (Animation animation in mechPart.GameObject.GetComponentsInChildren<Animation>(true))
                {
                    Debug.Log("Removing animation instance: " + mechAnimationInstances.Remove(animation));
                }

                GameObject.Destroy(mechPart.GameObject);
            }

            GameObject mechPartGameObject = mechPartObject.GameObject;
            switch (equipEquipSlot)
            {
                case MechPartsEquipSlot.LEFT_ARM:
                    // The left arm uses the template's alias with _Mirror appended, e.g. Attack_A
                    // becomes Attack_A_Mirror; the right arm uses the alias as it is.
                    leftArmAttackAnimation = ((ArmMechPartTemplate)mechPartObject.PartTemplate).AttackAnimation + "_Mirror";
                    SetupDefaultArmObject(mechPartGameObject, equipEquipSlot);
                    break;
                case MechPartsEquipSlot.RIGHT_ARM:
                    rightArmAttackAnimation = ((ArmMechPartTemplate)mechPartObject.PartTemplate).AttackAnimation;
                    SetupDefaultArmObject(mechPartGameObject, equipEquipSlot);
                    break;
            }
            MechParts[equipEquipSlot] = mechPartObject;
            // Each part is reparented to the base at local origin with identity rotation.
            mechPartObject.GameObject.transform.parent = BaseMechObject.transform;
            mechPartObject.GameObject.transform.localPosition = Vector3.zero;
            mechPartObject.GameObject.transform.localRotation = Quaternion.identity;
            RegisterAnimations(mechPartGameObject);
        }

        private void RegisterAnimations(GameObject mechPart)
        {
            Animation[] anims = mechPart.GetComponentsInChildren<Animation>(true);
            // Parts added after Initialize get every registered clip at once and start idling; for
            // earlier parts, Initialize adds the clips later.
            if (initialized)
            {
                foreach (Animation anim in anims)
                {
                    foreach (KeyValuePair<string, AnimationContainer> animationContainer in AnimationContainers)
                    {
                        anim.AddClip(animationContainer.Value.AnimationClip, animationContainer.Key);
                    }
                    anim.Play("Idle");
                }
            }
            mechAnimationInstances.AddRange(anims);
        }

        internal void RegisterSkillAnimation(AnimationContainer animationContainer)
        {
            // Only the alias of the latest skill animation is kept.
            skillAnimation = RegisterAnimation(animationContainer);
        }

        internal void RegisterAttackAnimation(AnimationContainer animationContainer, MechPartsEquipSlot partEquipPosition)
        {
            string animationName = RegisterAnimation(animationContainer);
            // Any slot other than LEFT_ARM is treated as the right arm.
            if (partEquipPosition == MechPartsEquipSlot.LEFT_ARM)
            {
                leftArmAttackAnimation = animationName;
            }
            else
            {
                rightArmAttackAnimation = animationName;
            }
        }

        internal string RegisterAnimation(AnimationContainer animationContainer)
        {
            string animationName = animationContainer.AnimationClip.name;
            // Registering a clip whose name is already present replaces the stored container under
            // that key.
            AnimationContainers[animationName] = animationContainer;
            Debug.Log("Registering animation: " + animationName);

            // After Initialize, the new clip is added to every existing Animation right away.
            if(initialized)
            {
                foreach (Animation mechAnimationInstance in mechAnimationInstances)
                {
                    mechAnimationInstance.AddClip(animationContainer.AnimationClip, animationName);
                }
            }
            return animationName;
        }

        internal void RemoveAnimation(string animationName)
        {
            Debug.Log("Removing animation: " + animationName);
            AnimationContainer container;
            // Names that were never registered are ignored.
            if (AnimationContainers.TryGetValue(animationName, out container))
            {
                container.Destroy();
                foreach (Animation mechAnimationInstance in mechAnimationInstances)
                {
                    // The clip is removed only from instances that actually hold it.
                    if (mechAnimationInstance.GetClip(animationName) != null)
                    {
                        mechAnimationInstance.RemoveClip(animationName);
                    }
                }
                AnimationContainers.Remove(animationName);
            }
        }

        internal void Initialize()
        {
            // The flag is set first so parts and clips added later are applied at once; every clip
            // recorded so far is copied onto every Animation recorded so far.
            initialized = true;
            foreach (KeyValuePair<string, AnimationContainer> animationContainer in AnimationContainers)
            {
                foreach (Animation anim in mechAnimationInstances)
                {
                    anim.AddClip(animationContainer.Value.AnimationClip, animationContainer.Key);
                }
            }
        }

        internal float LaunchSkillAnimation(ActiveSkillTemplate skill, float animationFadeTime)
        {
            // Plays the alias of the most recently registered skill animation.
            return LaunchAnimation(skillAnimation, animationFadeTime);
        }

        internal float LaunchAttackAnimation(AttackType attackType, float animationFadeTime)
        {
            string animationName = string.Empty;
            Debug.Log("Launching Attack Animation: " + attackType);
            float animationLength;
            switch (attackType)
            {
                // An unknown attack type plays nothing and reports a length of 0.
                default:
                    animationLength = 0;
                    Debug.LogError("Unhandled AttackType: " + attackType);
                    break;
                // Dual attacks play both arms at once; the fade time is not used in this case, and
                // the logged alias stays empty.
                case AttackType.DUAL:
                    animationLength = LaunchBlendedAttackAnimations();
                    break;
                case AttackType.LEFT:
                    animationName = leftArmAttackAnimation;
                    animationLength = LaunchAnimation(animationName, animationFadeTime);
                    break;
                case AttackType.RIGHT:
                    animationName = rightArmAttackAnimation;
                    animationLength = LaunchAnimation(animationName, animationFadeTime);
                    break;
            }

            Debug.Log("Launching Animation Alias: " + animationName);
            return animationLength;
        }

        /// <summary>
        /// Plays the alias on every part's animator at the same time and returns the first
        /// instance's clip play time at the launched speed. It returns 0 if no parts are registered. The alias must exist on
        /// every instance, or the indexer returns null.
        /// </summary>
        internal float LaunchAnimation(string animationAlias, float fadeTime, float speed = 1)
        {
            float animationLength = 0;
            foreach (Animation mechAnimationInstance in mechAnimationInstances)
            {
                AnimationState animationState = mechAnimationInstance[animationAlias];
                // Every speed is scaled by 1.2, e.g. a walk at speed 2.5 plays at 3x.
                animationState.speed = speed * ANIMATION_SPEED_TRANSFOMRATION;

                // Both branches cross-fade, but when this alias or Idle is already playing, all
                // running clips are stopped before the cross-fade.
                if (mechAnimationInstance.IsPlaying(animationAlias) || mechAnimationInstance.IsPlaying("Idle"))
                {
                    //This is needed for when an interrupt is called while an animation is playing on both arms
                    mechAnimationInstance.Stop();
                    mechAnimationInstance.CrossFade(animationAlias, fadeTime);
                }
                else
                {
                    mechAnimationInstance.CrossFade(animationAlias, fadeTime);
                }
                if (animationLength == 0)
                {
                    // Takes the first non-zero length and divides it by the playback speed: a 2.4
                    // s clip at speed 1 returns 2.4 / 1.2 = 2 s.
                    animationLength = animationState.length / (speed * ANIMATION_SPEED_TRANSFOMRATION);
                }
            }
            // Every TaskExecutor under the base, including inactive ones, is told which alias
            // started.
            foreach (TaskExecutor taskExecutor in BaseMechObject.GetComponentsInChildren<TaskExecutor>(true))
            {
                taskExecutor.OnPlayAnimation(animationAlias);
            }
            return animationLength;
        }

        private void SetupDefaultArmObject(GameObject armObject, MechPartsEquipSlot equipEquipSlot)
        {
            // Shows the child named for this side and hides the other, e.g. arm object Arm01 in
            // the right slot enables Arm01_R and disables Arm01_L; both children must exist.
            armObject.transform.FindChild(armObject.name + (equipEquipSlot == MechPartsEquipSlot.RIGHT_ARM ? "_R" : "_L")).gameObject.SetActive(true);
            armObject.transform.FindChild(armObject.name + (equipEquipSlot == MechPartsEquipSlot.RIGHT_ARM ? "_L" : "_R")).gameObject.SetActive(false);
        }

        internal float LaunchBlendedAttackAnimations()
        {
            foreach (var mechAnimationInstance in mechAnimationInstances)
            {
                // The right-arm clip plays, and the left-arm clip is blended toward a weight of
                // 0.5 on top of it.
                mechAnimationInstance.Play(rightArmAttackAnimation);
                mechAnimationInstance.Blend(leftArmAttackAnimation, 0.5f);
            }
            // Both aliases must be keys in AnimationContainers; the result is the longer raw clip
            // length, without the speed factor that LaunchAnimation applies.
            return Mathf.Max(AnimationContainers[rightArmAttackAnimation].AnimationClip.length, AnimationContainers[leftArmAttackAnimation].AnimationClip.length);
        }

        public WalkDirection GetDirection(float newPosition)
        {
            // LEFT when moving to a larger z from a negative start, or to a smaller z from a
            // positive start, and RIGHT otherwise; e.g. start -20, current -20, target -10 gives
            // LEFT, while a start of exactly 0 always gives RIGHT.
            var walkDirection = (newPosition > this.BaseMechObject.transform.position.z && startPosition < 0 || newPosition < this.BaseMechObject.transform.position.z && startPosition > 0) ? WalkDirection.LEFT : WalkDirection.RIGHT;
            Debug.Log("Walk direction: " + walkDirection + " newpos: " + newPosition + " startPos: " + startPosition + " curr: " + this.BaseMechObject.transform.position);
            return walkDirection;
        }

        internal void MoveToPosition(float newPosition, float movementTime)
        {
            Debug.Log("Movement time: " + movementTime);
            TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(BaseMechObject, movementTime);
            tweenPosition.from = BaseMechObject.transform.position;
            // The target sets x and y to 0 and keeps only the new z.
            tweenPosition.to = new Vector3(0, 0, newPosition);
            // The coroutine runs on the factory's wrapper and removes the tween component once the
            // movement time has passed.
            mech3DFactory.MonoBehaviourWrapper.StartCoroutine(DelayedRemoveTweenPosition(movementTime));
        }

        private System.Collections.IEnumerator DelayedRemoveTweenPosition(float movementTimeInSeconds)
        {
            yield return new WaitForSeconds(movementTimeInSeconds);
            Object.Destroy(this.BaseMechObject.GetComponent<TweenPosition>());
        }

        public float CalculatedMovementSpeed(float newPosition)
        {
            // Speed is distance divided by 10, with a floor of 1: moving 25 units gives 2.5, and
            // moving 4 units gives 1.
            return Mathf.Max(1, Mathf.Abs(BaseMechObject.transform.transform.position.z - newPosition) / MOVEMENT_PER_ANIMATION);
        }

        public float CalculateMovementTime(float movementSpeed)
        {
            // Divides by 1.25, so speed 2.5 takes 2 s and the minimum speed of 1 takes 0.8 s.
            return movementSpeed / MOVEMENT_TIME_IN_SECONDS;
        }

        public void SetActive(bool activeState)
        {
            // Active mechs move to the scene root, and inactive ones go back into the disabled
            // container.
            BaseMechObject.transform.parent = activeState ? null : disabledMechContainerTransform;
            if (!activeState)
            {
                BaseMechObject.transform.rotation = Quaternion.identity;
                // This position is local to the container and matches the constructor's per-client
                // x offset.
                BaseMechObject.transform.localPosition = new Vector3(10 * mechClientId, 0, 0);
                SetLayerRecursively(BaseMechObject, LayerMask.NameToLayer("Mech"));
                var rotator = BaseMechObject.GetComponent<GameObjectConstantRotator>();
                if (rotator != null)
                {
                    rotator.enabled = true;
                }
                LaunchAnimation(Mech3DController.IDLE_ANIMATION_NAME, Mech3DController.IDLE_ANIMATION_FADE_TIME);
            }
            else
            {
                // Active mechs leave the Mech layer, and their rotator, if present, is switched
                // off.
                SetLayerRecursively(BaseMechObject, LayerMask.NameToLayer("Default"));

                var rotator = BaseMechObject.GetComponent<GameObjectConstantRotator>();
                if (rotator != null)
                {
                    rotator.enabled = false;
                }
            }
        }

		public bool IsLeftOpponent()
		{
			return startPosition < 0;
		}

        public static void SetLayerRecursively(GameObject go, int layerNumber)
        {
            // Includes go itself and its inactive descendants.
            foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layerNumber;
            }
        }
    }
}
