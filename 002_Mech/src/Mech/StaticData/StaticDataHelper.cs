/*
 * Answers level questions from loaded static data: the highest ship, collector and storage levels,
 * and the lowest ship level that unlocks a given collector or storage slot. Results are computed
 * on first use and cached, so the loader's data must be ready before the first query.
 */
using System.Collections.Generic;
using Toolbox.DependencyInjection;

namespace Mech.StaticData {
	public class StaticDataHelper {
		[Inject]
		private StaticDataLoader sdl;

		/// <summary>
		/// Zero means not yet computed; if no level exceeds 0, the scan repeats on every read.
		/// </summary>
		private int maxShipLvl;
		private int maxCollectorLvl;
		private int maxStorageLvl;
		
		private readonly Dictionary<int, int> RequiredShipLvlForCollector = new Dictionary<int, int>();
		private readonly Dictionary<int, int> RequiredShipLvlForStorage = new Dictionary<int, int>();
		
		public StaticDataHelper() {}
		
		public int MaxShipLvl {
			get {
				if(maxShipLvl == 0) {
					foreach(var s in sdl.DATA.ShipData.ShipList.Values) {
						if(s.Lvl > maxShipLvl) {
							maxShipLvl = s.Lvl;
						}
					}
				}
				return maxShipLvl;
			}
		}
		
		public int MaxCollectorLvl {
			get {
				if(maxCollectorLvl == 0) {
					foreach(var c in sdl.DATA.GoldCollectorsData.GoldCollectorList.Values) {
						if(c.Lvl > maxCollectorLvl) {
							maxCollectorLvl = c.Lvl;
						}
					}
				}
				return maxCollectorLvl;
			}
		}
		
		public int MaxStorageLvl {
			get {
				if(maxStorageLvl == 0) {
					foreach(var s in sdl.DATA.GoldStorageData.GoldStorageList.Values) {
						if(s.Lvl > maxStorageLvl) {
							maxStorageLvl = s.Lvl;
						}
					}
				}
				return maxStorageLvl;
			}
		}
		
		/// <summary>
		/// collectorIndex is zero-based: a slot unlocks at the first level whose MaxCollectors
		/// exceeds it. With MaxCollectors 1, 1, 2 for levels 1 to 3, index 1 needs level 3, while
		/// index 2 finds no level, returns 100 uncached and rescans next time. ShipList is looked
		/// up by level, so every level from 1 to MaxShipLvl must exist.
		/// </summary>
		public int GetRequiredShipLvlForCollector(int collectorIndex) {
			if(!RequiredShipLvlForCollector.ContainsKey(collectorIndex)) {
				for(int i=1; i<=MaxShipLvl; i++) {
					int maxCollectorsAtLvl = sdl.DATA.ShipData.ShipList[i].MaxCollectors;
					if(maxCollectorsAtLvl > collectorIndex) {
						RequiredShipLvlForCollector[collectorIndex] = i;
						break;
					}
				}
			}
			if(RequiredShipLvlForCollector.ContainsKey(collectorIndex)) {
				return RequiredShipLvlForCollector[collectorIndex];
			}
			return 100;
		}
		
		/// <summary>
		/// Same search as for collectors, using MaxStorages.
		/// </summary>
		public int GetRequiredShipLvlForStorage(int storageIndex) {
			if(!RequiredShipLvlForStorage.ContainsKey(storageIndex)) {
				for(int i=1; i<=MaxShipLvl; i++) {
					int maxStoragesAtLvl = sdl.DATA.ShipData.ShipList[i].MaxStorages;
					if(maxStoragesAtLvl > storageIndex) {
						RequiredShipLvlForStorage[storageIndex] = i;
						break;
					}
				}
			}
			if(RequiredShipLvlForStorage.ContainsKey(storageIndex)) {
				return RequiredShipLvlForStorage[storageIndex];
			}
			return 100;
		}
	}
}
