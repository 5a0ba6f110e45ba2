// Stand-in for the Unity engine (UnityEngine.SystemInfo): describes the machine the stand-in runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
  public static class SystemInfo
  {
    public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    public static string deviceModel { get { return RuntimeInformation.OSArchitecture.ToString (); } }
    public static string deviceName { get { return Environment.MachineName; } }
    public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    public static string deviceUniqueIdentifier { get; set; } = "standin-" + Environment.MachineName;
    public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString (); } }
    public static int processorCount { get { return Environment.ProcessorCount; } }
    public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    public static int graphicsMemorySize { get { return 0; } }
    public static string graphicsDeviceName { get { return "Null Device"; } }
    public static string graphicsDeviceVendor { get { return ""; } }
    public static string graphicsDeviceVersion { get { return ""; } }
    public static int graphicsShaderLevel { get { return 0; } }
    public static bool supportsImageEffects { get { return false; } }
    public static bool supportsRenderTextures { get { return false; } }
    public static bool supportsShadows { get { return false; } }
    public static bool supportsVibration { get { return false; } }
    public static bool supportsAccelerometer { get { return false; } }
    public static bool supportsGyroscope { get { return false; } }
    public static bool supportsLocationService { get { return false; } }
    public static int maxTextureSize { get { return 4096; } }
  }
}
