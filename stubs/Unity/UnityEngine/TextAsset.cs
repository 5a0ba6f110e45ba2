// Stand-in for the Unity engine (UnityEngine.TextAsset): a text or binary file's contents.
using System.Text;

namespace UnityEngine
{
  public class TextAsset : Object
  {
    readonly byte[] data;

    public TextAsset () : this (new byte[0])
    {
    }

    internal TextAsset (byte[] data)
    {
      this.data = data ?? new byte[0];
    }

    public string text
    {
      get
      {
        int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
        return Encoding.UTF8.GetString (data, skip, data.Length - skip);
      }
    }

    public override string ToString ()
    {
      return text;
    }
  }
}
