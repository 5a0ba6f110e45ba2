/*
 * Unity component that opens an analytics session with a Java agent class through
 * AndroidJavaClass, ends it whenever the app pauses or quits, and opens it again on resume. Start
 * sets up both Java class handles, so the session methods depend on it having run. The remaining
 * private methods hand GCM registration changes and Java-side log messages to the
 * MechConquestAndroidService held in service. That service assigns itself there in its own
 * Initialize; before then these methods throw NullReferenceException.
 */
using Mech.GameData;
using UnityEngine;

namespace Mech.Android
{
    public class MechConquestAndroidMonoBehaviour : MonoBehaviour
    {
        public MechConquestAndroidService service;

        private AndroidJavaClass flurryJC;
        private AndroidJavaClass unityPlayerJC;

        private void Start()
        {
            InitializeFlurry();
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                EndFlurrySession();
            }
            else
            {
                StartFlurrySession();
            }
        }

        void OnApplicationQuit()
        {
            EndFlurrySession();
        }

        private void InitializeFlurry()
        {
            flurryJC = new AndroidJavaClass("com.flurry.android.FlurryAgent");
            unityPlayerJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            flurryJC.CallStatic("setVersionName", GameContainer.Config.ClientVersionName);
        }

        private void StartFlurrySession()
        {
            var act = unityPlayerJC.GetStatic<AndroidJavaObject>("currentActivity");
            flurryJC.CallStatic("onStartSession", new object[] { act, "YOUR_FLURRY_API_KEY" });
        }

        private void EndFlurrySession()
        {
            var act = unityPlayerJC.GetStatic<AndroidJavaObject>("currentActivity");
            flurryJC.CallStatic("onEndSession", new object[] { act });
        }

        private void GcmRegistrationIdUpdated(string regId)
        {
            service.GcmRegistrationIdUpdated(regId);
        }

        private void GcmUnregisterDevice(string regId)
        {
            // Ignores regId and passes string.Empty, so the service stores and sends an empty id.
            service.GcmRegistrationIdUpdated(string.Empty);
        }

        private void LogInfo(string msg)
        {
            service.LogInfo(msg);
        }

        private void LogWarning(string msg)
        {
            service.LogWarning(msg);
        }

        private void LogError(string msg)
        {
            service.LogError(msg);
        }
    }
}
