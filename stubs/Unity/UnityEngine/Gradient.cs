// Stand-in for the Unity engine (UnityEngine.Gradient): colour and alpha keys, evaluated linearly.
using System;

namespace UnityEngine
{
  [Serializable]
  public class Gradient
  {
    public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey (Color.white, 0f), new GradientColorKey (Color.white, 1f) };
    public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey (1f, 0f), new GradientAlphaKey (1f, 1f) };

    public void SetKeys (GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
    {
      this.colorKeys = colorKeys;
      this.alphaKeys = alphaKeys;
    }

    public Color Evaluate (float time)
    {
      Color c = Color.white;
      if (colorKeys.Length > 0)
      {
        c = colorKeys[0].color;
        for (int i = 0; i < colorKeys.Length; i++)
        {
          if (time <= colorKeys[i].time)
          {
            if (i > 0)
            {
              GradientColorKey a = colorKeys[i - 1], b = colorKeys[i];
              c = Color.Lerp (a.color, b.color, (time - a.time) / Mathf.Max (b.time - a.time, 1E-06f));
            }
            else
              c = colorKeys[0].color;
            break;
          }
          c = colorKeys[i].color;
        }
      }
      float alpha = 1f;
      if (alphaKeys.Length > 0)
      {
        alpha = alphaKeys[0].alpha;
        for (int i = 0; i < alphaKeys.Length; i++)
        {
          if (time <= alphaKeys[i].time)
          {
            if (i > 0)
            {
              GradientAlphaKey a = alphaKeys[i - 1], b = alphaKeys[i];
              alpha = Mathf.Lerp (a.alpha, b.alpha, (time - a.time) / Mathf.Max (b.time - a.time, 1E-06f));
            }
            break;
          }
          alpha = alphaKeys[i].alpha;
        }
      }
      c.a = alpha;
      return c;
    }
  }
}
