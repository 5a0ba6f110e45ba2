/*
 * Bridges the game to Android Java code. Initialize links this service to the
 * MechConquestAndroidMonoBehaviour on the _GameContainer object so that component's callbacks can
 * reach it. The SM_GAME_INITIALIZED packet triggers GCM registration, and each new registration id
 * is stored on GameContainer and sent over the connection. ForceGameUpdate calls the Java
 * goToGooglePlay method and then quits the application.
 */
using Mech.GameData;
using Mech.Network.Packets;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Mech.Android
{
    public class MechConquestAndroidService : InitializeDependency
    {
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private Connection connection;

        public void Initialize()
        {
            // GameObject.Find returns null when no object has that name, and GetComponent returns
            // null when the component is absent, so either case throws here.
            GameObject.Find("_GameContainer").GetComponent<MechConquestAndroidMonoBehaviour>().service = this;
        }

        [PacketListener]
        void On_SM_GAME_INITIALIZED(SM_GAME_INITIALIZED packet)
        {
            RegisterForGcm();
        }

        public void RegisterForGcm()
        {
            AndroidJavaClass gcmMonoBehaviour = new AndroidJavaClass("com.calvotra.mechconquest.UnityGCMRegistrar");
            Debug.LogWarning("Registering for GCM");
            gcmMonoBehaviour.CallStatic("register", "YOUR_GCM_SENDER_ID");
        }

        public void ForceGameUpdate()
        {
            AndroidJavaClass androidJava = new AndroidJavaClass("com.calvotra.mechconquest.GooglePlayService");
            androidJava.CallStatic("goToGooglePlay");
            Application.Quit();
        }

        public void GcmRegistrationIdUpdated(string regId)
        {
            GameContainer.GcmRegistrationId = regId;
            Debug.Log("Received Gcm Reg Id: " + regId);
            connection.SendPacket(new CM_GCM_ID {gcmId = regId});
        }

        public void LogInfo(string msg)
        {
            Debug.Log("JavaPlugin: " + msg);
        }

        public void LogWarning(string msg)
        {
            Debug.LogWarning("JavaPlugin: " + msg);
        }

        public void LogError(string msg)
        {
            Debug.LogError("JavaPlugin: " + msg);
        }
    }
}
