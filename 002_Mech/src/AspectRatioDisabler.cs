/*
 * Each time the object starts or is enabled, classifies the screen's width/height ratio and
 * deactivates this GameObject through NGUITools, depending on aspectRatio and disableIfOtherRatio.
 */
using UnityEngine;

public class AspectRatioDisabler : MonoBehaviour {
	public DortebexGames.UnityCommons.Util.AspectRatio aspectRatio;
	public bool disableIfOtherRatio;
	
	private void Start(){
		CheckAspectRatio();
	}
	
	public void OnEnable(){
		CheckAspectRatio();
	}
	
	private void CheckAspectRatio(){
		Debug.Log("Determining which UI version is required based on aspect ratio.");
		DortebexGames.UnityCommons.Util.AspectRatio ratio = AspectRatioHelper.GetAspectRatio(Screen.width,Screen.height);
		// Disables when the match result differs from disableIfOtherRatio: with the flag off, only
		// a matching screen hides the object; with it on, only a non-matching one does.
		if((ratio == aspectRatio && !disableIfOtherRatio) || (ratio != aspectRatio && disableIfOtherRatio)){
			NGUITools.SetActive(gameObject, false);
		}
	}
}
