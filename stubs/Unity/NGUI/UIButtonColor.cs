// Stand-in for NGUI 2.x (Tasharen Entertainment): UIButtonColor, which tints the button's widget
// on hover and press (nothing is drawn in the stand-in).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
}
