// Stand-in for the Unity engine (UnityEngine.Profiler, Unity 4): keeps its switches; memory sizes come
// from the .NET garbage collector.
using System;

namespace UnityEngine
{
  public static class Profiler
  {
    public static bool enabled { get; set; }
    public static string logFile { get; set; }

    public static int GetRuntimeMemorySize (Object o)
    {
      return 0;
    }

    public static uint GetMonoHeapSize ()
    {
      return (uint)Math.Min (uint.MaxValue, GC.GetGCMemoryInfo ().HeapSizeBytes);
    }

    public static uint GetMonoUsedSize ()
    {
      return (uint)Math.Min (uint.MaxValue, GC.GetTotalMemory (false));
    }
  }
}
