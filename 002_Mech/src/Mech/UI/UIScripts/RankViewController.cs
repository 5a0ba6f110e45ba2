/*
 * Shows a rarity as a row of sprites, turning on sprites 0 through the rarity's numeric value, or
 * none while empty.
 */
using Mech.StaticData;
using UnityEngine;

namespace Mech.UI.UIScripts
{
    public class RankViewController : MonoBehaviour
    {
        public UISprite[] sprites;

        private Rarity currentRarity = Rarity.LEGENDARY;
        private bool empty = true;

        public void SetEmpty()
        {
            // UI is refreshed here, so all sprites are hidden until the next SetRarity call.
            this.empty = true;
            UpdateUI();
        }

        public void SetRarity(Rarity rarity)
        {
            // Redraws only when the rarity changes or when leaving the empty state. Example: a
            // rarity value of 2 turns on sprites 0, 1 and 2.
            if (empty || rarity != currentRarity)
            {
                empty = false;
                currentRarity = rarity;
                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            int count = (int) currentRarity;

            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].gameObject.SetActive(i <= count && !empty);
            }
        }
    }
}
