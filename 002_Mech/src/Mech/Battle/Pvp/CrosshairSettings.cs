/*
 * Keeps a pool of inactive crosshair objects under this component. Awake builds twice
 * MaxCrosshairSpawn of them. Each GetAvailableCrosshair call hands one out activated and starts a
 * coroutine that adds a fresh replacement after a random delay of up to two seconds. Handed-out
 * objects are not put back in the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mech.Battle.Pvp
{
    public class CrosshairSettings : MonoBehaviour
    {
        public GameObject CrosshairObjectTemplate;
        public Vector2 StartingScale = new Vector2(150, 150);
	    public float VisibleDuration = 1f;
	    public float DelayBetweenSpawn = 0.15f;
	    public int MinCrosshairSpawn = 3;
	    public int MaxCrosshairSpawn = 5;
        public float MinSeparationDistance = 20f;
        public Vector2 MinRandPosition = new Vector2(-300, 1600f);
        public Vector2 MaxRandPosition = new Vector2(300, 1100f);

        private Queue<GameObject> CrosshairObjects = new Queue<GameObject>(8);

        private void Awake()
        {
            for (int i = 0; i < MaxCrosshairSpawn * 2; i++)
            {
                CrosshairObjects.Enqueue(CreateCrosshairObject());
            }
        }

        private GameObject CreateCrosshairObject()
        {
            GameObject crosshair = (GameObject)Object.Instantiate(CrosshairObjectTemplate);
            crosshair.transform.parent = transform;
            crosshair.transform.localScale = StartingScale;
            // Searches all children of this settings object, not just the new crosshair, so
            // ExpandObject is switched off again on every crosshair under it each time one is
            // created.
            var expansionComponent = transform.GetComponentsInChildren<global::Util.GameObject.ExpandObject>();
            if (expansionComponent != null)
            {
                foreach (global::Util.GameObject.ExpandObject objs in expansionComponent)
                    objs.enabled = false;
            }

            crosshair.SetActive(false);
            return crosshair;
        }

        public GameObject GetAvailableCrosshair()
        {
            // Dequeue throws InvalidOperationException on an empty pool, for example when eleven
            // crosshairs are taken before any replacement arrives with the default pool of 10.
            var crosshair = CrosshairObjects.Dequeue();
            crosshair.SetActive(true);
            StartCoroutine(DelayedCrosshairCreation());
            return crosshair;
        }

        private IEnumerator DelayedCrosshairCreation()
        {
            yield return new WaitForSeconds(Random.Range(0f, 2f));
            CrosshairObjects.Enqueue(CreateCrosshairObject());
        }
    }
}
