/*
 * Calls Resources.UnloadUnusedAssets once each time ForceUnloadResourcesNow is set, clearing the
 * flag first.
 */
using UnityEngine;

public class ForceUnloadResources : MonoBehaviour {
    public bool ForceUnloadResourcesNow;

    void Start () {
	}

    void Update () {
	    if ( ForceUnloadResourcesNow ) {
	        ForceUnloadResourcesNow = false;
	        Resources.UnloadUnusedAssets();
	    }
	}
}
