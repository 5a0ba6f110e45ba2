/*
 * Collects runtime profiling numbers in STAGING and DEV builds unless the config disables it. Once
 * the game container is initialized, it hooks a per-frame callback that counts frames. At
 * DATA_UPDATE_RATE times a second, that callback recomputes FPS and samples Mono used and heap
 * sizes, keeping the highest values seen. The texture and GameObject maps are not refreshed per
 * frame. Each read of their properties scans every loaded object of that type, adds new entries,
 * removes vanished ones and rewrites the matching byte total.
 */
using System.Collections.Generic;
using Mech.GameData;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.Util.Profiling
{
    public class ProfilingService : InitializeDependency
    {
        public const float DATA_UPDATE_RATE = 2f; // How often should the profiler update data per second?
        
        #region Fields
        
        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;
        
        private float fps;
        
        /// <summary>
        /// Time.time in seconds at which the next refresh is due; starts at 0.
        /// </summary>
        private double nextUpdate;
        
        /// <summary>
        /// Frames counted since the last refresh, reset to 0 each refresh.
        /// </summary>
        private int frameCount;

        public int FPS
        {
            // fps is always frameCount times DATA_UPDATE_RATE, so with a rate of 2 this is always
            // an even number.
            get { return (int) fps; }
        }

        public uint UsedMonoMemory;
        
        public uint HeapMonoMemory;
        
        /// <summary>
        /// Peaks only grow and change only during a profiling refresh, so they stay 0 when
        /// profiling is not set up.
        /// </summary>
        public uint HighestUsedMonoMemory;

        public uint HighestHeapMonoMemory;

        /// <summary>
        /// Rewritten only when TexturesInMemory or GameObjectsInMemoryMap is read.
        /// </summary>
        public long TotalTextureBytes;

        public long TotalGameObjectBytes;
        
        /// <summary>
        /// Snapshot of one loaded object: its hash code, name and the runtime size measured when it
        /// was first added to a map.
        /// </summary>
        public struct MemoryObject
        {
            public readonly int HashCode;
            public readonly string Name;
            public readonly long TotalUsedBytes;

            public MemoryObject(int hashCode, string name, long totalUsedBytes)
            {
                this.HashCode = hashCode;
                this.Name = name;
                this.TotalUsedBytes = totalUsedBytes;
            }

            public override string ToString()
            {
                return string.Format("{0} [{1}] Memory: {2}MB", Name, HashCode, StringUtil.BytesToMegaBytesString(TotalUsedBytes));
            }
        }

        /// <summary>
        /// Both maps are keyed by the object's GetHashCode and kept in step with the last scan by
        /// UpdateMemoryObjectMap.
        /// </summary>
        private readonly Dictionary<int, MemoryObject> texturesInMemory = new Dictionary<int, MemoryObject>();
        private readonly Dictionary<int, MemoryObject> gameObjectsInMemoryMap = new Dictionary<int, MemoryObject>();

        #endregion
        #region Properties
        
        public Dictionary<int, MemoryObject> TexturesInMemory
        {
            get
            {   
                // Every read runs Resources.FindObjectsOfTypeAll and sizes each object, so cost
                // grows with the number of loaded textures.
                UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(Texture));
                UpdateMemoryObjectMap(texturesInMemory, objs, ref TotalTextureBytes);
                return this.texturesInMemory;
            }
        }
        
        public Dictionary<int, MemoryObject> GameObjectsInMemoryMap
        {
            get
            {   
                UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
                UpdateMemoryObjectMap(gameObjectsInMemoryMap, objs, ref this.TotalGameObjectBytes);
                return this.gameObjectsInMemoryMap;
            }
        }
        
        #endregion
        #region Methods
        
        public void Initialize()
        {
            // Deferred because the build type and DisableProfiler switch come from
            // GameContainer.Config, which is read only after initialization.
            GameContainer.ExecuteWhenInitialized(() =>
            {
                if (!GameContainer.Config.DisableProfiler &&
                    (GameContainer.Config.BuildType == BuildType.STAGING || GameContainer.Config.BuildType == BuildType.DEV))
                {
                    // In the editor, profiler output is also written to a log file named
                    // mech-profiler.log.
                    if (PlatformUtil.IsRunningEditor())
                    {
                        Profiler.logFile = "mech-profiler.log";
                    }

                    Profiler.enabled = true;
                    
                    this.SetupProfiler();
                }
                else
                {
                    Debug.Log("Profiling disabled on this build...");
                }
            });
        }

        private void SetupProfiler()
        {
            // The handler stays attached for the service's lifetime; nothing here removes it.
            monoBehaviourWrapper.OnUpdateEvent += UpdateProfilingData;
            Debug.Log("Profiler enabled!");
        }

        private void UpdateProfilingData()
        {
            ++frameCount;
            // Returns early until Time.time passes nextUpdate while frames keep counting; since
            // nextUpdate starts at 0, the first refresh runs on the first frame after time 0.
            if (Time.time <= nextUpdate) return;
            nextUpdate = Time.time + 1.0/DATA_UPDATE_RATE;
            // Treats the window as exactly 1/DATA_UPDATE_RATE seconds: 31 frames counted at rate 2
            // give 62 FPS.
            this.fps = (this.frameCount*DATA_UPDATE_RATE);
            this.frameCount = 0;

            this.UsedMonoMemory = Profiler.GetMonoUsedSize();
            this.HeapMonoMemory = Profiler.GetMonoHeapSize();
            
            if( this.UsedMonoMemory > this.HighestUsedMonoMemory )
                this.HighestUsedMonoMemory = this.UsedMonoMemory;
            if( this.HeapMonoMemory > this.HighestHeapMonoMemory )
                this.HighestHeapMonoMemory = this.HeapMonoMemory;
        }

        /// <summary>
        /// Syncs one map with a scan. Unnamed objects are skipped. New hash codes get an entry with
        /// their current size. Existing entries keep their first-recorded size, while the total
        /// uses every object's current size. Returns true if any entry was added or removed.
        /// </summary>
        private bool UpdateMemoryObjectMap(Dictionary<int, MemoryObject> memoryObjectMap, IEnumerable<UnityEngine.Object> objectsInMemory, ref long totalBytesInMemory)
        {
            totalBytesInMemory = 0;
            bool updatedMap = false;
            var currentObjectIds = new HashSet<int>();
            foreach (UnityEngine.Object obj in objectsInMemory)
            {
                if (string.IsNullOrEmpty(obj.name)) continue;
                // Ids seen in this scan, used below to drop entries for objects no longer loaded.
                currentObjectIds.Add(obj.GetHashCode());
                long bytes = Profiler.GetRuntimeMemorySize(obj);

                if (!memoryObjectMap.ContainsKey(obj.GetHashCode()))
                {
                    updatedMap = true;
                    memoryObjectMap[obj.GetHashCode()] = new MemoryObject(obj.GetHashCode(), obj.name, bytes);
                }

                totalBytesInMemory += bytes;
            }

            // Iterates over a copy of the values because removing keys from a dictionary while
            // enumerating it throws.
            var tempKeys = new HashSet<MemoryObject>(memoryObjectMap.Values);
            foreach (var memObject in tempKeys)
            {
                if (!currentObjectIds.Contains(memObject.HashCode))
                {
                    updatedMap = true;
                    memoryObjectMap.Remove(memObject.HashCode);
                }
            }
            return updatedMap;
        }
        
        #endregion
     }
}
