/*
 * Extension methods map tutorial enums to setting keys, view file paths, controller names and
 * step-skip decisions. Serializable classes describe start conditions, steps, buttons and alpha
 * targets, and TutorialTemplate is the component that holds them. Element names use
 * colon-separated paths, with the element last and its parents before it.
 */
using System;
using Mech.Model.Player.Settings;
using Mech.StaticData;
using Mech.Util;
using UnityEngine;

namespace Mech.Tutorial.Template
{
	    public static class TutorialKeyExtensions {
	        
	        private const string TutorialPath = "Tutorial/{0}";
	 
	        /// <summary>
	        /// One-to-one mapping. Any key without a case throws.
	        /// </summary>
	        public static PlayerSettingKey GetSettingKey(this TutorialKey key)
	        {
	            switch(key)
	            {
	                case TutorialKey.TUTORIAL_01:
	                    return PlayerSettingKey.TUTORIAL_1;
	                case TutorialKey.TUTORIAL_02:
	                    return PlayerSettingKey.TUTORIAL_2;
	                case TutorialKey.TUTORIAL_03:
	                    return PlayerSettingKey.TUTORIAL_3;
	                case TutorialKey.TUTORIAL_04:
	                    return PlayerSettingKey.TUTORIAL_4;
	                case TutorialKey.TUTORIAL_05:
	                    return PlayerSettingKey.TUTORIAL_5;
	                case TutorialKey.TUTORIAL_06:
	                    return PlayerSettingKey.TUTORIAL_6;
	                case TutorialKey.TUTORIAL_07:
	                    return PlayerSettingKey.TUTORIAL_7;
	                default:
	                    throw new ArgumentOutOfRangeException("key: " + key);
	            }
	        }
	 
	        public static string GetViewFilePath(this TutorialKey key)
	        {
	            // The key's enum name goes through StringUtil.UpperCaseFirstCharacter and is
	            // placed after "Tutorial/".
	            return string.Format(TutorialPath, StringUtil.UpperCaseFirstCharacter(key.ToString()));
	        }
	        
	        /// <summary>
	        /// Any view without a case throws rather than returning null.
	        /// </summary>
	        public static string GetViewControllerName(this TutorialView view)
	        {
	            switch(view)
	            {
	                case TutorialView.MainMenu:
	                    return "MainMenu2DUIController";
	                case TutorialView.MainMenu_Ship:
	                    return "MainMenuShipMenuController";
	                case TutorialView.MainMenu_ResearchCenter:
	                    return "ResearchCenter2DUIController";
	                case TutorialView.PvPBattle:
	                    return "PvPBattle2DUIController";
	                case TutorialView.PvPBattleMechSelection:
	                    return "MechChooseForFight2DUIController";
	                case TutorialView.Shop:
	                    return "ShopPanelUI2DController";
	                case TutorialView.Shop_Parts:
	                    return "PartsShopPanelUI2DController";
	                case TutorialView.Hangar:
	                    return "Hangar2DUIController";
	                case TutorialView.GalaxyMap:
	                    return "GalacticWarUI2DController";
                    case TutorialView.ShopConfirm:
                        return "ShopConfirmPopupController";
                    case TutorialView.OpponentMatching:
                        return "OpponentMatchingUI2DController";
	                default:
	                    throw new ArgumentOutOfRangeException("view: " + view);
	            }
	        }
	 
	        public static string GetPopupViewControllerName(this TutorialPopupView view) {
	            switch(view)
	            {
	                // None maps to null, so callers must handle a missing popup.
	                case TutorialPopupView.None:
	                	return null;
	                case TutorialPopupView.JoinedWar:
	                    return "JoinedWarPopupController";
	                case TutorialPopupView.PlanetView:
	                    return "PlanetViewController";
	                case TutorialPopupView.ShipFacility:
	                    return "ShipFacilityDetailsPopupController";
	                case TutorialPopupView.Technology:
	                    return "TechnologyViewDynamicController";
                    case TutorialPopupView.InformationPopup:
                        return "InformationPopupController";
                    case TutorialPopupView.PartReward:
                        return "PartRewardPopupController";
	                default:
	                    throw new ArgumentOutOfRangeException("popup view: " + view);
	            }
	        }
	 
	        /// <summary>
	        /// With resume true, SkipOnResume steps are skipped and SkipOnContinuation steps run;
	        /// with resume false it is the reverse. Normal steps always run.
	        /// </summary>
	        public static bool ShouldBeSkipped(this StepType type, bool resume) {
		        switch (type) {
		            case StepType.Normal: return false;
		            case StepType.SkipOnResume: return resume;
		            case StepType.SkipOnContinuation: return !resume;
		        }
		        // Reached only by values not covered in the switch.
		        throw new ArgumentOutOfRangeException("type");
		    }
	    }
 
	    [Serializable]
	    public class TutorialStartCondition {
	        public ConditionType type;
	        public string parameter;
	 
	        public int ParameterInt() {
	            // int.Parse throws when the parameter is not a whole number.
	            return int.Parse(parameter);
	        }
	    }
 
	    [Serializable]
	    public class TutorialStepTemplate {
	        public TutorialView View;
	        public TutorialPopupView PopupView;
	        public UIView Popup;
	        public string[] EnabledElements;
	 
	        /// <summary>
	        /// Initialized so a new template never has null buttons. IsSet tells whether a button
	        /// is configured.
	        /// </summary>
	        public Button NextStepButton = new Button();
	        public Button NextStepButton2 = new Button();
	        public NextStepAlpha NextStepAlpha = new NextStepAlpha();
	 
	        public int NextStepDelayMilis;
	 
	        public bool NextStepWaitForBattleEnd;
	 
	        public SpecialAction SpecialAction;
	        public float SpecialActionParameter;
	 
	        public bool CheckPoint;
	 
	        public StepType StepType;
	    }
	 
	    [Serializable]
	    public class Button {
	        public ButtonLocalization Localization;
	        public string Name;
	        public ButtonAction Action;
	        
	        public bool IsSet()
	        {
	            // A button counts as set when its Localization is anything other than None.
	            return !Localization.Equals(ButtonLocalization.None);
	        }
	        
	        public string GetButtonName() {
	            // For example, "Panel:Inner:Ok" gives "Ok"; a name without colons is returned
	            // whole.
	            string[] splittedName = Name.Split (':');
	            return splittedName [splittedName.Length - 1];
	        }
	
	        public string[] GetParentNames() {
	            string[] splittedName = Name.Split (':');
	            // One entry fewer than the split, so "Panel:Inner:Ok" gives ["Panel", "Inner"] and
	            // a name without colons gives an empty array.
	            int length = splittedName.Length - 1;
	            string[] parents = new string[length];
	            // Skips the copy when there are no parents.
	            if (length > 0) {
	                Array.Copy (splittedName, 0, parents, 0, length);
	            }
	            return parents;
	        }
	    }
 
	    [Serializable]
	    public class NextStepAlpha {
	        public bool Enabled;
	        public string Name;
	        public float AlphaValue;
 
	        public string GetName() {
	            string[] splittedName = Name.Split(':');
	            return splittedName [splittedName.Length - 1];
	        }
 
	        public string GetParentName() {
	            string[] splittedName = Name.Split(':');
	            // Only the immediate parent. For example, "Panel:Inner:Ok" gives "Inner", and a
	            // name without colons gives null.
	            return splittedName.Length < 2 ? null : splittedName[splittedName.Length - 2];
	        }
	    }
 
	    /// <summary>
	    /// Unity component whose fields are set on the object; it holds one tutorial's key, steps
	    /// and start conditions.
	    /// </summary>
	    public class TutorialTemplate : MonoBehaviour {
	        public TutorialKey key;
	        public bool enabled;
	        public TutorialStepTemplate[] steps;
	        public TutorialStartCondition[] startConditions;
	    }
}
