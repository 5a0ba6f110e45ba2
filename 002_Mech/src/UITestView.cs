using UnityEngine;

/// <summary>
/// Marks the view shown by the UI test scene; UITestInit holds the selected one.
/// </summary>
public class UITestView : MonoBehaviour
{
}
