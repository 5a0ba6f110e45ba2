// Stand-in for the Unity engine (UnityEngine.AudioSource): keeps its state; a played clip counts as playing
// for its length (looping until stopped). Nothing is heard.
namespace UnityEngine
{
  public class AudioSource : Behaviour
  {
    bool playing;
    float playStart;

    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;

    public bool isPlaying
    {
      get { return playing && clip != null && (loop || Time.time - playStart < clip.length); }
    }

    public void Play ()
    {
      playing = true;
      playStart = Time.time;
    }

    public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume)
    {
    }
  }
}
