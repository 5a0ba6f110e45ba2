/*
 * On press or drag, reads the texture color under the touch point, stores it in LastColor and
 * passes it to OnColorPicked.
 */
using System;
using UnityEngine;


namespace Mech.UI.UIScripts
{

    public class ColorPicker : MonoBehaviour
    {
        private Texture2D texture2D;

        private Transform cachedTransform;

        private UITexture uiTexture;

        public Action<Color32> OnColorPicked;

        public Color32 LastColor;

        void Awake()
        {
            cachedTransform = transform;

            uiTexture = GetComponent<UITexture>();
            this.texture2D = uiTexture.mainTexture as Texture2D;
        }

		void OnDrag()
		{
			HandleColorPick();
		}

		void OnPress()
		{
			HandleColorPick();
		}
		
        private void HandleColorPick() {
            Vector3 objectPosInScreenSpace = UICamera.currentCamera.WorldToScreenPoint(transform.position);

            Vector2 mousePos = UICamera.lastTouchPosition - new Vector2(objectPosInScreenSpace.x, objectPosInScreenSpace.y);

            // The touch offset from the widget's screen position is truncated to int and then
            // scaled by 1920 over the screen height to get texture pixels. Example: with a height
            // of 1080, an offset of 54 gives 54 × 1920 / 1080 = 96.
            int texPosX = (int)mousePos.x * 1920 / Screen.height;
            int texPosY = (int)mousePos.y * 1920 / Screen.height;

            LastColor = texture2D.GetPixel(texPosX, texPosY);
            if (OnColorPicked != null)
            {
                OnColorPicked(LastColor);
            }
        }
    }

}
