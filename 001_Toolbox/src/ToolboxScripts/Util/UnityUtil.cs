using System.IO;

namespace ToolboxScripts.Util
{
  public static class UnityUtil
  {
    /// <summary>
    /// Deletes the directory with everything in it; a missing directory is left alone.
    /// </summary>
    public static void DestroyDirectory (string path)
    {
      if (Directory.Exists(path))
      {
        Directory.Delete(path, true);
      }
    }
  }
}
