// Stand-in for NGUI 2.x (Tasharen Entertainment): IgnoreTimeScale, base of tweens and panels.
// The stand-in reads the engine's unscaled frame time instead, so this base adds nothing.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
}
