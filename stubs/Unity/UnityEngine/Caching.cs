// Stand-in for the Unity engine (UnityEngine.Caching): the WWW.LoadFromCacheOrDownload cache, kept as files
// under temporaryCachePath/Caching.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
  public static class Caching
  {
    public static bool enabled { get; set; } = true;
    public static bool ready { get { return true; } }
    public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
    public static int expirationDelay { get; set; } = 150 * 24 * 3600;

    static string Folder
    {
      get { return Path.Combine (Application.temporaryCachePath, "Caching"); }
    }

    static string FileFor (string url, int version)
    {
      byte[] hash = SHA1.HashData (Encoding.UTF8.GetBytes (url));
      return Path.Combine (Folder, Convert.ToHexString (hash) + "_" + version);
    }

    public static long spaceOccupied
    {
      get
      {
        long total = 0;
        if (Directory.Exists (Folder))
          foreach (string f in Directory.GetFiles (Folder))
            total += new FileInfo (f).Length;
        return total;
      }
    }

    public static long spaceFree
    {
      get { return maximumAvailableDiskSpace - spaceOccupied; }
    }

    public static bool IsVersionCached (string url, int version)
    {
      return File.Exists (FileFor (url, version));
    }

    public static bool CleanCache ()
    {
      if (Directory.Exists (Folder))
        Directory.Delete (Folder, true);
      return true;
    }

    internal static WWW LoadOrDownload (string url, int version)
    {
      string file = FileFor (url, version);
      if (enabled && File.Exists (file))
        return WWW.FromCache (url, File.ReadAllBytes (file));
      return new WWW (url, w =>
      {
        if (enabled && w.error == null)
        {
          Directory.CreateDirectory (Folder);
          File.WriteAllBytes (file, w.bytes);
        }
      });
    }
  }
}
