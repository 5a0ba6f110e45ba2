/*
 * Builds a debug overlay that shows frame rate and memory figures from the injected profiling
 * service. It is available in internal and dev builds unless the profiler is disabled in config.
 * After the game container initializes, a repeating task watches for a burst of quick touch
 * releases and then calls mechGame.EnableProfiler(). While the view is enabled, a second repeating
 * task refreshes the FPS and memory labels. Two tab buttons fill a details list with textures or
 * game objects, sorted largest first and colour-coded by size. When the view is disabled, the
 * touch watcher is registered again so the view can be reopened.
 */
using Mech.GameData;
using Mech.UI.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using UnityEngine;

namespace Mech.Util.Profiling.View
{
	public class ProfilingViewController : ViewController
	{
        //open the profiler view when finger released CLICKS_TO_OPEN_PROFILING_VIEW times
        private const float CLICKS_TO_OPEN_PROFILING_VIEW = 4;
        /// <summary>
        /// Longest pause allowed between releases, in seconds of real time; a longer gap resets the
        /// count. Example: releases at 0.0, 0.2, 0.4 and 0.6 s reach four and open the view, but a
        /// 0.3 s pause after the second release drops the count back to zero.
        /// </summary>
        private const float CLICK_RESET_TIME = .25f;
        
        //view metadata
		private const string VIEW_PATH = "ProfilingView";
        /// <summary>
        /// Wraps one entry in a bracketed hex colour, closes it with [-] and ends it with a
        /// newline, so entries stack one per line in the label.
        /// </summary>
        private const string MEMORY_OBJECT_STRING = "[{0}]{1}[-]\n";
        private const string RED_RGB = "FF0000";
        private const string YELLOW_RGB = "FFFF00";
        private const string GREEN_RGB = "00FF00";
        
        /// <summary>
        /// Caps the details list at this many entries; because the list is sorted largest first,
        /// the smallest objects are the ones left out.
        /// </summary>
        private const int MAX_PROFILER_LIST_SIZE = 100;

        //for color coding
        private const long MIN_YELLOW_BYTES_REQUIREMENT = 256 * 1024L;
        /// <summary>
        /// An entry is red at or above 1,048,576 bytes and yellow from 262,144 bytes up to that;
        /// below 262,144 bytes it is green, so a 500 KiB texture shows yellow.
        /// </summary>
        private const long MIN_REDBYTES_REQUIREMENT = 1 * 1024L * 1024L;

        //tabs
        private readonly Dictionary<ProfilingViewElement, UIView> Tabs = new Dictionary<ProfilingViewElement,UIView>();

        #region Injections
        [Inject]
        private ProfilingService profilingService = null;
        [Inject]
        private TaskManager taskManager = null;
        #endregion

        private int clickCount = 0;
        private float lastClickTime = 0f;

        /// <summary>
        /// Shared by both list updates; one instance is enough because the comparer holds no state.
        /// </summary>
        private static readonly DecendingMemoryObjectComparer decendingMemoryObjectComparer = new DecendingMemoryObjectComparer();

        /// <summary>
        /// Captured at the end of OnEnabled and put back on each tab switch, so a newly filled list
        /// starts from where it was when the view opened.
        /// </summary>
        private Vector3 InitialDetailsListPosition = Vector3.zero;

        public ProfilingViewController()
            : base()
        {
        }

		public override void Initialize()
		{
            base.Initialize();

			// Deferred until the game container is initialized because the checks below read
			// GameContainer.Config.
			GameContainer.ExecuteWhenInitialized(delegate
			{
                if (!GameContainer.Config.DisableProfiler)
                {
                    // Only INTERNAL and DEV builds start the touch watcher, so in other builds no
                    // touch sequence opens the view.
                    if (GameContainer.Config.BuildType == BuildType.INTERNAL || GameContainer.Config.BuildType == BuildType.DEV)
                    {
                        //Start the check for showing the profiler view.        
                        taskManager.AddRepetableTask(CheckEnableViewLoop, 0, false);
                    }
                }
			});
		}

		public override string ViewFilePath
		{
			get
			{
				return VIEW_PATH;
			}
		}

        protected override string UICameraLocation
        {
            get
            {
                return "/UI Root/PopupCamera";
            }
        }

        /// <summary>
        /// Refreshes the three label groups only while the view is enabled and returns IsEnabled,
        /// so the task reports false once the view is off.
        /// </summary>
        private bool UpdateProfilingInfo()
        {
            if (this.IsEnabled)
            {
                UIView.SetLabel(ProfilingViewElement.FPS, profilingService.FPS);
                UIView.SetLabel(ProfilingViewElement.MonoMemory, profilingService.UsedMonoMemory.BytesToMegaBytesString(), profilingService.HeapMonoMemory.BytesToMegaBytesString());
                UIView.SetLabel(ProfilingViewElement.MonoMemoryOverall, profilingService.HighestUsedMonoMemory.BytesToMegaBytesString(), profilingService.TotalTextureBytes.BytesToMegaBytesString(), profilingService.TotalGameObjectBytes.BytesToMegaBytesString());
            }

            return this.IsEnabled;
        }

        /// <summary>
        /// Builds one colour-tagged line per object in the order given and stops after
        /// MAX_PROFILER_LIST_SIZE entries; an empty sequence gives an empty string.
        /// </summary>
        private string GenerateMemoryObjectListString(IEnumerable<ProfilingService.MemoryObject> memoryObjects)
        {
            string toReturn = string.Empty;
            int counter = 0;
            
            foreach (ProfilingService.MemoryObject memoryObject in memoryObjects)
            {
                if (memoryObject.TotalUsedBytes >= MIN_REDBYTES_REQUIREMENT)
                {
                    toReturn += string.Format(MEMORY_OBJECT_STRING, RED_RGB, memoryObject.ToString());
                }
                else if (memoryObject.TotalUsedBytes >= MIN_YELLOW_BYTES_REQUIREMENT)
                {
                    toReturn += string.Format(MEMORY_OBJECT_STRING, YELLOW_RGB, memoryObject.ToString());
                }
                else
                {
                    toReturn += string.Format(MEMORY_OBJECT_STRING, GREEN_RGB, memoryObject.ToString());                    
                }
                
                // Counted after appending, so exactly 100 entries are written when more are
                // available.
                if (++counter == MAX_PROFILER_LIST_SIZE)
                {
                    break;
                }
            }

            return toReturn;
        }

        private void UpdateTexturesList()
        {
            // Copies the map values into a new list so they can be sorted without reordering the
            // service's collection.
            List<ProfilingService.MemoryObject> texturesList = new List<ProfilingService.MemoryObject>(this.profilingService.TexturesInMemory.Values);
            texturesList.Sort(decendingMemoryObjectComparer);
            UIView.SetLabel(ProfilingViewElement.DetailsList, this.GenerateMemoryObjectListString(texturesList));
        }

        private void UpdateGameObjectsList()
        {
            List<ProfilingService.MemoryObject> gameObjects = new List<ProfilingService.MemoryObject>(this.profilingService.GameObjectsInMemoryMap.Values);
            gameObjects.Sort(decendingMemoryObjectComparer);
            UIView.SetLabel(ProfilingViewElement.DetailsList, this.GenerateMemoryObjectListString(gameObjects));
        }

        /// <summary>
        /// On each run this counts runs in which any touch ended and opens the profiler at the
        /// fourth. It resets the count when CLICK_RESET_TIME passes without a release. It returns
        /// !IsEnabled, so the result turns false once the view is shown.
        /// </summary>
        private bool CheckEnableViewLoop()
        {
            if (this.HasEndedTouch())
            {
                ++this.clickCount;
                // Real time since startup is used, so the reset window does not change with time
                // scale.
                this.lastClickTime = Time.realtimeSinceStartup; 
            }

            if (this.clickCount == CLICKS_TO_OPEN_PROFILING_VIEW)
            {
                // Cleared before enabling so a later reopen starts counting from zero again.
                this.clickCount = 0;
                mechGame.EnableProfiler();
            }
            else if (this.clickCount > 0 && (Time.realtimeSinceStartup - this.lastClickTime) > CLICK_RESET_TIME)
            {
                this.clickCount = 0;
            }

            return !IsEnabled;
        }

        /// <summary>
        /// True if at least one touch ended this frame; several fingers lifting in the same frame
        /// still count as one click.
        /// </summary>
        private bool HasEndedTouch()
        {
            bool hasEndedTouch = false;

            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    hasEndedTouch = true;
                    break;
                }
            }

            return hasEndedTouch;
        }

        /// <summary>
        /// Starts the label refresh, wires the close button and both tab buttons, then records the
        /// details list's starting position; the tab handlers run only on later clicks, so they
        /// read the position recorded here.
        /// </summary>
        protected override void OnEnabled()
        {
            //Start the update jobs        
            taskManager.AddRepetableTask(UpdateProfilingInfo, 500, false);            

            //close view button
            UIView.SetButtonHandler(ProfilingViewElement.Close, delegate { this.Destroy(); });

            //tabswitch setup
            Tabs[ProfilingViewElement.GameObjectsTab] = UIView.GetSubView(ProfilingViewElement.GameObjectsTab).SetButtonHandler(ProfilingTabElement.TabButton, delegate(UIElement e)
            {
                UIView.GetElements(ProfilingViewElement.DetailsList)[0].transform.position = this.InitialDetailsListPosition;
                this.UpdateGameObjectsList();
            });

            Tabs[ProfilingViewElement.TexturesTab] = UIView.GetSubView(ProfilingViewElement.TexturesTab).SetButtonHandler(ProfilingTabElement.TabButton, delegate(UIElement e)
            {
                UIView.GetElements(ProfilingViewElement.DetailsList)[0].transform.position = this.InitialDetailsListPosition;
                this.UpdateTexturesList();
            });

            InitialDetailsListPosition = UIView.GetElements(ProfilingViewElement.DetailsList)[0].transform.position;
        }

        protected override void OnDisabled()
        {
            // Registers the touch watcher again so the view can be reopened after it closes.
            taskManager.AddRepetableTask(this.CheckEnableViewLoop, 0, false);
        }

        #region ComparerEvents

        /// <summary>
        /// Orders memory objects by TotalUsedBytes, largest first: it returns 1 when y uses more
        /// bytes, so y sorts ahead of x, and equal sizes return 0.
        /// </summary>
        private class DecendingMemoryObjectComparer : IComparer<ProfilingService.MemoryObject>
        {
            public int Compare(ProfilingService.MemoryObject x, ProfilingService.MemoryObject y)
            {
                int compareValue = 0;

                //decending
                long difference = y.TotalUsedBytes - x.TotalUsedBytes;

                if (difference > 0)
                {
                    compareValue = 1;
                }
                else if (difference < 0)
                {
                    compareValue = -1;
                }

                return compareValue;
            }
        }

        #endregion

        
    }
}
