// Stand-in for the Unity engine (UnityEngine.Texture2D): keeps its size and pixels; LoadImage reads a PNG/JPEG's size only.
namespace UnityEngine
{
  public class Texture2D : Texture
  {
    Color[] pixels = new Color[0];

    public Texture2D () : this (2, 2)
    {
    }

    public Texture2D (int width, int height) : this (width, height, TextureFormat.ARGB32, true)
    {
    }

    /// <summary>
    /// format and mipmap are ignored here.
    /// </summary>
    public Texture2D (int width, int height, TextureFormat format, bool mipmap)
    {
      Resize (width, height);
    }

    public bool Resize (int width, int height)
    {
      this.width = width;
      this.height = height;
      pixels = new Color[System.Math.Max (0, width * height)];
      return true;
    }

    public Color GetPixel (int x, int y)
    {
      if (width == 0 || height == 0)
        return Color.clear;
      x = Mathf.Clamp (x, 0, width - 1);
      y = Mathf.Clamp (y, 0, height - 1);
      return pixels[y * width + x];
    }

    public bool LoadImage (byte[] data)
    {
      if (data == null)
        return false;
      int w, h;
      if (ImageSize (data, out w, out h))
      {
        Resize (w, h);
        return true;
      }
      // Unreadable data gives 8x8 clear pixels here; Unity fills that size with a red
      // question-mark image.
      Resize (8, 8);
      return false;
    }

    static bool ImageSize (byte[] d, out int w, out int h)
    {
      w = h = 0;
      if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
      {
        w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
        h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
        return true;
      }
      if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
      {
        int i = 2;
        while (i + 9 < d.Length)
        {
          if (d[i] != 0xFF)
            return false;
          byte marker = d[i + 1];
          int len = d[i + 2] << 8 | d[i + 3];
          if (marker >= 0xC0 && marker <= 0xC3)
          {
            h = d[i + 5] << 8 | d[i + 6];
            w = d[i + 7] << 8 | d[i + 8];
            return true;
          }
          i += 2 + len;
        }
      }
      return false;
    }
  }
}
