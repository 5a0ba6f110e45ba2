using UnityEngine;

public class SecurityPrefetchTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Logs whether the socket policy could be fetched from the local host.
        Debug.Log("Fetched: " + Security.PrefetchSocketPolicy("127.0.0.1", 843));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
