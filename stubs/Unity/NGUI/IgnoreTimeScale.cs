// Stand-in for NGUI 2.x (Tasharen Entertainment): IgnoreTimeScale, base of tweens and panels.
// The stand-in runs everything on the frame clock (Time.deltaTime), so this base adds nothing.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
}
