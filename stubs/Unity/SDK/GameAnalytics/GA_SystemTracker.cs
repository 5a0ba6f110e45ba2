// Stand-in for the GameAnalytics Unity SDK: GA_SystemTracker, the scene object that runs the SDK.
using UnityEngine;

public class GA_SystemTracker : MonoBehaviour
{
}
