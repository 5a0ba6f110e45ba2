/*
 * Extension method telling whether a network platform supports Facebook: NONE and KONGREGATE
 * return false, and any other value returns true.
 */
using UnityEngine;

namespace Mech.Network
{
    public static class NetworkPlatformHelper {

        public static bool SupportsFacebook(this NetworkPlatform platform){

            switch(platform){
                case NetworkPlatform.NONE:
                case NetworkPlatform.KONGREGATE:
                    return false;

                default:
                    return true;
            }

        }
    }
}
