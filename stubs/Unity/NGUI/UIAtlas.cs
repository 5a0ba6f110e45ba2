// Stand-in for NGUI 2.x (Tasharen Entertainment): UIAtlas, the sprite atlas a UISprite draws from.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
