// Stand-in for NGUI 2.x (Tasharen Entertainment): NGUITools, the static helpers the game calls.
using UnityEngine;

public static class NGUITools
{
  static float mGlobalVolume = 1f;

  // Global volume of the UI sounds.
  public static float soundVolume
  {
    get { return mGlobalVolume; }
    set { mGlobalVolume = value; }
  }

  // Plays a clip on the audio listener's object (nothing is heard in the stand-in).
  public static AudioSource PlaySound (AudioClip clip, float volume, float pitch)
  {
    volume *= soundVolume;
    if (clip == null || volume <= 0.01f) return null;

    AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
    if (listener == null) return null;

    AudioSource source = listener.GetComponent<AudioSource>();
    if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
    source.clip = clip;
    source.volume = volume;
    source.Play();
    return source;
  }

  // The first active camera whose culling mask includes the layer, preferring one that sits on
  // that layer (a camera's mask is "everything" unless the scene sets it).
  public static Camera FindCameraForLayer (int layer)
  {
    int layerMask = 1 << layer;
    Camera found = null;
    foreach (Object obj in Object.FindSceneObjectsOfType(typeof(Camera)))
    {
      Camera cam = obj as Camera;
      if (cam == null || !cam.gameObject.activeInHierarchy || (cam.cullingMask & layerMask) == 0) continue;
      if (cam.gameObject.layer == layer) return cam;
      if (found == null) found = cam;
    }
    return found;
  }

  public static void SetActive (GameObject go, bool state)
  {
    go.SetActive(state);
  }
}
