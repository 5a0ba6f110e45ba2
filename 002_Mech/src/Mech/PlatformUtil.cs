using UnityEngine;

namespace Mech
{
	/// <summary>
	/// Questions about the platform the game runs on, answered from Application.platform and
	/// Application.isEditor. In the editor, platform is the editor's own, so the player-platform
	/// checks answer false there.
	/// </summary>
	public static class PlatformUtil
	{
		public static bool IsRunningEditor ()
		{
			return Application.isEditor;
		}

		public static bool IsWebplayerPlatform ()
		{
			return Application.platform == RuntimePlatform.WindowsWebPlayer
				|| Application.platform == RuntimePlatform.OSXWebPlayer;
		}

		public static bool IsAndroidPlatform ()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		public static bool IsIosPlatform ()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}

		public static bool IsMobilePlatform ()
		{
			return IsAndroidPlatform () || IsIosPlatform ();
		}

		/// <summary>
		/// The platform's folder name on the patch server: "Android", "iOS" or "WebPlayer", and the
		/// RuntimePlatform name for any other platform.
		/// </summary>
		public static string GetPlatformName ()
		{
			if (IsAndroidPlatform ())
			{
				return "Android";
			}
			if (IsIosPlatform ())
			{
				return "iOS";
			}
			if (IsWebplayerPlatform ())
			{
				return "WebPlayer";
			}
			return Application.platform.ToString ();
		}
	}
}
