using UnityEngine;

/// <summary>
/// For testing the UI without the main UI controller.
/// </summary>
public class UITestInit : MonoBehaviour
{
    public UITestView uiTestView;

    public GameObject[] DestroyOnAwake;

    /// <summary>
    /// The Instance of the game container.
    /// </summary>
    private static UITestInit instance;

    /// <summary>
    /// The Name of the Game Container Component.
    /// </summary>
    private static string GAME_CONTAINER_INSTANCE_NAME;

    private static UITestInit Instance
    {
        // The static field is never assigned, so every call looks the object up by name. This
        // needs Awake to have run first.
        get { return instance ?? (GameObject.Find(GAME_CONTAINER_INSTANCE_NAME).GetComponent<UITestInit>()); }
    }

    public static UITestView SelectedUITestView
    {
        get { return Instance.uiTestView; }
    }

    private void Awake()
    {
        // The static name is taken from this object so that later lookups can find it.
        GAME_CONTAINER_INSTANCE_NAME = name;


        foreach (var gameObject in DestroyOnAwake)
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
    }

    private void Start()
    {
    }
}
