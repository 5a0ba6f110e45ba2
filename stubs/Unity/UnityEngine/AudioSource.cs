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
    public float pitch { get; set; } = 1f;
    public bool mute { get; set; }
    public bool playOnAwake { get; set; } = true;
    public bool ignoreListenerVolume { get; set; }
    public int priority { get; set; } = 128;
    public float panLevel { get; set; } = 1f;
    public float pan { get; set; }
    public float minDistance { get; set; } = 1f;
    public float maxDistance { get; set; } = 500f;
    public AudioRolloffMode rolloffMode { get; set; }

    public float time
    {
      get { return playing ? Time.time - playStart : 0f; }
      set { playStart = Time.time - value; }
    }

    public bool isPlaying
    {
      get { return playing && clip != null && (loop || Time.time - playStart < clip.length); }
    }

    public void Play ()
    {
      playing = true;
      playStart = Time.time;
    }

    public void Play (ulong delay)
    {
      Play ();
    }

    public void PlayDelayed (float delay)
    {
      Play ();
    }

    public void Stop ()
    {
      playing = false;
    }

    public void Pause ()
    {
      playing = false;
    }

    public void PlayOneShot (AudioClip clip)
    {
    }

    public void PlayOneShot (AudioClip clip, float volumeScale)
    {
    }

    public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
    {
    }

    public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume)
    {
    }
  }
}
