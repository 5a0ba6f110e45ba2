/*
 * Controls which hangar panels are visible by keeping a stack of named panel layouts. TransitionTo
 * hides panels of the current layout, shows those of the new one with staggered delays, and pushes
 * it. GoBack pops the top layout, undoes what its transition changed, and returns the one below.
 * Reset must run first, because CurrentPanelConfig, GoBack and the enhance and colour transitions
 * call Peek, which throws on an empty stack. HangarPanelType supplies the panel identities,
 * compared by reference, along with their borders and default state.
 */
using Mech.UI.Views.Hangar;
using Mech.UI.Views.PanelControls;
using Toolbox.Util;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UI.View;

namespace Mech.UI.Views.Hangar {
	/// <summary>
	/// Each panel is a distinct static instance with no data of its own, so every comparison below
	/// is by reference.
	/// </summary>
	public class HangarPanelType : PanelType {
		public static readonly HangarPanelType PANEL_MECH_SELECTION = new HangarPanelType();
		public static readonly HangarPanelType PANEL_INVENTORY = new HangarPanelType();
		public static readonly HangarPanelType PANEL_MECH_INFO = new HangarPanelType();
		public static readonly HangarPanelType PANEL_PILOT_AND_MECH_STATS = new HangarPanelType();
		public static readonly HangarPanelType PANEL_BIG_PILOT = new HangarPanelType();
		public static readonly HangarPanelType PANEL_SMALL_PILOT = new HangarPanelType();
		public static readonly HangarPanelType PANEL_ENHANCE = new HangarPanelType();

		public static readonly HangarPanelType PANEL_BIG_ITEM = new HangarPanelType();
		public static readonly HangarPanelType PANEL_SMALL_ITEM = new HangarPanelType();
		public static readonly HangarPanelType PANEL_ITEM_COLOR = new HangarPanelType();

		public static readonly HangarPanelType PANEL_COLOR = new HangarPanelType();

		/// <summary>
		/// The Types property returns this list of all eleven panels.
		/// </summary>
		public static HangarPanelType[] TYPES = {
			PANEL_MECH_SELECTION,
			PANEL_INVENTORY,
			PANEL_MECH_INFO,
			PANEL_PILOT_AND_MECH_STATS,
			PANEL_BIG_PILOT,
			PANEL_SMALL_PILOT,
			PANEL_BIG_ITEM,
			PANEL_SMALL_ITEM,
			PANEL_ENHANCE,
			PANEL_ITEM_COLOR,
			PANEL_COLOR,
		};

		public override PanelType[] Types {
			get {
				return TYPES;
			}
		}

		public override PanelBorder GetBorder() {
			// Mech selection and inventory sit on the bottom border and mech info on the top;
			// every other panel reports NONE.
			if (this == PANEL_MECH_SELECTION) {
				return PanelBorder.BOTTOM;
			} else if (this == PANEL_INVENTORY) {
				return PanelBorder.BOTTOM;
			} else if (this == PANEL_MECH_INFO) {
				return PanelBorder.TOP;
			}
			return PanelBorder.NONE;
		}

		public override PanelBorder DelayedByBorder() {
			// Only these two panels report TOP as the border that delays them.
			if (this == PANEL_PILOT_AND_MECH_STATS || this == PANEL_ITEM_COLOR) {
				return PanelBorder.TOP;
			}
			return PanelBorder.NONE;
		}

		public override bool IsActiveByDefault() {
			// Only mech selection starts active.
			return this == PANEL_MECH_SELECTION;
		}
	}

	public class HangarPanelsController : PanelsController<HangarPanelType> {
		/// <summary>
		/// The top entry is the current layout; after Reset the bottom entry is MECH_SELECTION.
		/// </summary>
		private Stack<PanelConfig> configStack = new Stack<PanelConfig>();

		public HangarPanelsController(UIView uiView, TaskManager taskManager) : base(uiView, taskManager) {
		}

		public PanelConfig CurrentPanelConfig {
			get {
				// Throws InvalidOperationException until Reset has run, since the constructor
				// leaves the stack empty.
				return configStack.Peek();
			}
		}

		public enum PanelConfig {
			MECH_SELECTION, // Chose your mech
			DEFAULT_PANELS, // Just the original panels
			BIG_PILOT, // One big pilot, no mech stats
			BIG_PILOT_AND_INV_PILOT, // Two pilots, one big and one small
			PILOT_ENHANCE, // Stats panel for pilot
			BIG_ITEM, // Single parts without stats
			ITEM_ENHANCE,
			BIG_ITEM_AND_INV_ITEM,
			ITEM_COLOR,
			COLOR_VIEW, // Only thing of this type is the color panel 
		}

		public void Reset() {
			// Drops all history, so GoBack has nothing to undo until a transition is pushed.
			configStack.Clear();
			configStack.Push(PanelConfig.MECH_SELECTION);
		}

		/// <summary>
		/// Returns the configuration that is current after the pop. A stack with at most one
		/// configuration returns MECH_SELECTION without changing any panels.
		/// </summary>
		public PanelConfig GoBack() {
			// A single remaining entry is the root layout and is never popped.
			if (configStack.Count <= 1) {
				return PanelConfig.MECH_SELECTION;
			}

			PanelConfig oldConfig = configStack.Pop();
			Debug.Log("Transitioning to panel: " + oldConfig);
			// Each case reverses the matching TransitionTo case: panels it showed are hidden at
			// once, and panels it hid return, some after a 0.5 delay so the hide plays first.
			switch(oldConfig) {
				case PanelConfig.MECH_SELECTION:
					ShowPanel(HangarPanelType.PANEL_MECH_SELECTION, false);
					break;
				case PanelConfig.DEFAULT_PANELS:
					ShowPanel(HangarPanelType.PANEL_MECH_INFO, false);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, false);
					ShowPanel(HangarPanelType.PANEL_INVENTORY, false);
					ShowPanel(HangarPanelType.PANEL_MECH_SELECTION, true, 0.5f);
					break;
				case PanelConfig.BIG_PILOT:
					ShowPanel(HangarPanelType.PANEL_BIG_PILOT, false);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, true, 0.5f);
					break;
				case PanelConfig.PILOT_ENHANCE:
					ShowPanel(HangarPanelType.PANEL_ENHANCE, false);
					ShowPanel(HangarPanelType.PANEL_BIG_PILOT, true, 0.5f);
					break;
				case PanelConfig.BIG_PILOT_AND_INV_PILOT:
				case PanelConfig.BIG_ITEM_AND_INV_ITEM:
					// A second pop also removes the entry below, so one Back hides both big and
					// small views: [MECH_SELECTION, DEFAULT_PANELS, BIG_ITEM,
					// BIG_ITEM_AND_INV_ITEM] becomes [MECH_SELECTION, DEFAULT_PANELS].
					configStack.Pop();
					ShowPanel(HangarPanelType.PANEL_BIG_PILOT, false);
					ShowPanel(HangarPanelType.PANEL_SMALL_PILOT, false);
					ShowPanel(HangarPanelType.PANEL_SMALL_ITEM, false);
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, false);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, true);
					break;
				case PanelConfig.BIG_ITEM:
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, false);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, true);
					break;
				case PanelConfig.ITEM_ENHANCE:
					ShowPanel(HangarPanelType.PANEL_ENHANCE, false);
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, true, 0.5f);
					break;
				case PanelConfig.ITEM_COLOR:
					ShowPanel(HangarPanelType.PANEL_ITEM_COLOR, false);
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, true, 0.5f);
					break;
				case PanelConfig.COLOR_VIEW:
					ShowPanel(HangarPanelType.PANEL_COLOR, false);
					ShowPanel(HangarPanelType.PANEL_MECH_INFO, true, 0.5f);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, true, 0.5f);
					ShowPanel(HangarPanelType.PANEL_INVENTORY, true, 0.5f);
					break;
			}

			// Not allowed to spam back button
			UIView.SetElementEnabled(Hangar2DUIElement.btn_back, false);
			// 500 is passed to the task manager as the delay before the back button is enabled
			// again.
			taskManager.AddTask(()=> 
				UIView.SetElementEnabled(Hangar2DUIElement.btn_back, true)
			, 500);

			// The early return keeps at least one configuration on the stack, so Peek has a value.
			return configStack.Peek();
		}

		public void TransitionTo(PanelConfig newConfig) {
			// Example: from DEFAULT_PANELS, COLOR_VIEW hides info, stats and inventory and shows
			// the colour panel after 0.5; GoBack later reverses those four changes and returns
			// DEFAULT_PANELS.
			switch(newConfig) {
				case PanelConfig.MECH_SELECTION:
					ShowPanel(HangarPanelType.PANEL_MECH_SELECTION, true);
					break;
				case PanelConfig.DEFAULT_PANELS:
					ShowPanel(HangarPanelType.PANEL_MECH_SELECTION, false);
					ShowPanel(HangarPanelType.PANEL_MECH_INFO, true, 0.5f);
					// The stats panel uses delay 1, after info and inventory at 0.5.
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, true, 1);
					ShowPanel(HangarPanelType.PANEL_INVENTORY, true, 0.5f);
					break;
				case PanelConfig.BIG_PILOT:
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, false);
					ShowPanel(HangarPanelType.PANEL_BIG_PILOT, true, 0.5f);
					break;
				case PanelConfig.BIG_PILOT_AND_INV_PILOT:
					// Only adds the small panel; the big pilot panel from the layout below stays
					// visible.
					ShowPanel(HangarPanelType.PANEL_SMALL_PILOT, true);
					break;
				case PanelConfig.BIG_ITEM:
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, false);
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, true, 0.5f);
					break;
				case PanelConfig.BIG_ITEM_AND_INV_ITEM:
					ShowPanel(HangarPanelType.PANEL_SMALL_ITEM, true);
					break;
				case PanelConfig.PILOT_ENHANCE:
					// A showing small pilot is hidden and its entry popped, so the enhance layout
					// sits directly on the big-pilot layout and GoBack from it restores the big
					// pilot panel.
					PanelConfig config = configStack.Peek();
					if (config == PanelConfig.BIG_PILOT_AND_INV_PILOT) {
						ShowPanel(HangarPanelType.PANEL_SMALL_PILOT, false);
						configStack.Pop();
					}
					ShowPanel(HangarPanelType.PANEL_BIG_PILOT, false);
					ShowPanel(HangarPanelType.PANEL_ENHANCE, true, 0.5f);
					break;
				case PanelConfig.ITEM_ENHANCE:
					config = configStack.Peek();
					if (config == PanelConfig.BIG_ITEM_AND_INV_ITEM) {
						ShowPanel(HangarPanelType.PANEL_SMALL_ITEM, false);
						configStack.Pop();
					}
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, false);
					ShowPanel(HangarPanelType.PANEL_ENHANCE, true, 0.5f);
					break;
				case PanelConfig.ITEM_COLOR:
					// As with item enhance, an open small-item entry is closed and popped first.
					config = configStack.Peek();
					if (config == PanelConfig.BIG_ITEM_AND_INV_ITEM) {
						ShowPanel(HangarPanelType.PANEL_SMALL_ITEM, false);
						configStack.Pop();
					}
					ShowPanel(HangarPanelType.PANEL_BIG_ITEM, false);
					ShowPanel(HangarPanelType.PANEL_ITEM_COLOR, true, 0.5f);
					break;
				case PanelConfig.COLOR_VIEW:
					ShowPanel(HangarPanelType.PANEL_MECH_INFO, false);
					ShowPanel(HangarPanelType.PANEL_PILOT_AND_MECH_STATS, false);
					ShowPanel(HangarPanelType.PANEL_INVENTORY, false);
					ShowPanel(HangarPanelType.PANEL_COLOR, true, 0.5f);
					break;
			}
			// The push comes after the panel changes, so Peek inside the cases above still sees
			// the previous layout.
			configStack.Push(newConfig);
		}

		private void ShowPanel(PanelType type, bool show, float delay = 0f) {
			if (type == HangarPanelType.PANEL_INVENTORY) {	
				ShowInventoryPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_MECH_INFO) {
				ShowMechInfoPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_MECH_SELECTION) {
				ShowMechSelectionPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_PILOT_AND_MECH_STATS) {
				ShowPilotAndMechStatsPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_BIG_PILOT) {
				ShowBigPilotPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_SMALL_PILOT) {
				ShowSmallPilotPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_BIG_ITEM) {
				ShowBigItemPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_SMALL_ITEM) {
				ShowSmallItemPanel(show, delay);
			} else if (type == HangarPanelType.PANEL_ENHANCE) {
				ShowEnhancePanel(show, delay);
			} else if (type == HangarPanelType.PANEL_COLOR) {
				ShowColorPanel(show, delay);
			}
		}

		private void ShowMechSelectionPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_MECH_SELECTION] = show;
			// The selection panel fades by alpha; the panels below slide by position.
			PlayTweenAlpha(Hangar2DUIElement.grp_mech_selection, show, delay);
		}

		private void ShowMechInfoPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_MECH_INFO] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_mech_info, show, delay);
		}

		private void ShowPilotAndMechStatsPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_PILOT_AND_MECH_STATS] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_pilot_mech_stats, show, delay);
		}

		private void ShowInventoryPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_INVENTORY] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_inventory, show, delay);
		}

		private void ShowBigPilotPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_BIG_PILOT] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_pilot_big, show, delay);
		}

		private void ShowSmallPilotPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_SMALL_PILOT] = show; 
			PlayTweenPosition(Hangar2DUIElement.grp_pilot_inv, show, delay);
		}

		private void ShowBigItemPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_BIG_ITEM] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_part_selected, show, delay);
		}

		private void ShowSmallItemPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_SMALL_ITEM] = show; 
			PlayTweenPosition(Hangar2DUIElement.grp_inv_part_selected, show, delay);
		}

		private void ShowEnhancePanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_ENHANCE] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_enhance, show, delay);
		}

		private void ShowColorPanel(bool show, float delay = 0f) {
			panelsVisibility[HangarPanelType.PANEL_COLOR] = show;
			PlayTweenPosition(Hangar2DUIElement.grp_color, show, delay);
			// The diamond balance group moves together with the colour panel.
			PlayTweenPosition(Hangar2DUIElement.grp_diamonds, show, delay);
		}
	}
}
