/*
 * Inspector-filled layout of the ship's 3D scene. Collector and storage slots each pair a slot
 * object with a HUD anchor and an NGUI button, next to single slots and cameras for the ship's
 * individual rooms.
 */
using UnityEngine;

public class Ship3DConfig : MonoBehaviour {
	[System.Serializable]
	public class CollectorSlotConfig {
		public GameObject slot;
		public GameObject hudLocation;
		public UIButton button;
	}

	[System.Serializable]
	public class StorageSlotConfig {
		public GameObject slot;
		public GameObject hudLocation;
		public UIButton button;
	}

	public CollectorSlotConfig[] CollectorSlots;
	public StorageSlotConfig[] StorageSlots;
	public GameObject ResearchCenterSlot;
	public GameObject CrewQuartersSlot;
	public GameObject FuelGeneratorSlot;
	public GameObject HangarSlot;
	public GameObject WarehouseSlot;
	
	public Camera ResearchCenterCamera;
	public Camera CrewQuartersCamera;
	public Camera FuelGeneratorCamera;
	public Camera HangarCamera;
	public Camera WarehouseCamera;
	
}
