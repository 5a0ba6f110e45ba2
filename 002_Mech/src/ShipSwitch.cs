/*
 * Animates a horizontal row of ship-switch buttons so the selected one widens to maxWidth and the
 * others shrink to minWidth. Select computes target positions and widths and starts cross-fades of
 * each button's selected and contracted decorations. Update then eases every button's x position,
 * background scale and box collider toward those targets each frame, until all of them are within
 * 0.05. Initialize runs once, on the first Select, to number the buttons and set the starting fade
 * state.
 */
using System;
using ToolboxScripts;
using UnityEngine;

public class ShipSwitch : MonoBehaviour {

    [Serializable]
    public class SwitchShipButton
    {
        public UIButton button;
        public BoxCollider collider;
        public GameObject background;

        public GameObject[] showOnSelected;
        public GameObject[] showOnContracted;


        /// <summary>
        /// Position in the buttons array, set by Initialize and used by the layout formula in
        /// Select.
        /// </summary>
        internal int index;
        internal float targetPos;
        internal float targetWidth;

        internal bool Moving
        {
            // True while the x position or the background's x scale is more than 0.05 from its
            // target. Update stops animating once no button reports true.
            get { return Math.Abs(button.transform.localPosition.x - targetPos) > 0.05 || Math.Abs(background.transform.localScale.x - targetWidth) > 0.05; }
        }
    }

    public SwitchShipButton[] buttons;

    public float minWidth;
    public float maxWidth;

    private int selectedButton;
    private bool animationOn;

    private bool initialized;

    public float animationSpeed = 10;
    public float gap = -30;

    public void Select(int toSelect)
    {
        Initialize();

        // Reselecting the current button does nothing. Because selectedButton starts at 0, a first
        // Select(0) only applies the initial fade state and starts no movement.
        if (toSelect != selectedButton)
        {
            selectedButton = toSelect;

            foreach (SwitchShipButton button in buttons)
            {
                button.targetWidth = button.index == selectedButton ? maxWidth : minWidth;

                int index = button.index;

                // Button 0 keeps targetPos at its default of 0, which anchors the row. Each other
                // button sits after one wide or narrow slot, index-1 narrow slots and index gaps.
                // With minWidth 100, maxWidth 300 and gap -30, button 2 targets 300+100-60=340
                // when button 0 is selected, and 100+100-60=140 when button 2 itself is selected.
                if (index > 0)
                {
                    button.targetPos = (selectedButton < index ? maxWidth : minWidth)
                                       + minWidth * (index - 1)
                                       + gap * index;
                }
                if (index == selectedButton)
                {
                    // Selected-state decorations fade in over 2 s while the contracted ones vanish
                    // in 0.2 s. Non-selected buttons get the reverse.
                    TweenAlphaForEach(button.showOnSelected, 2, 1);
                    TweenAlphaForEach(button.showOnContracted, 0.2f, 0);
                }
                else
                {
                    TweenAlphaForEach(button.showOnSelected, 0.2f, 0);
                    TweenAlphaForEach(button.showOnContracted, 2, 1);
                }
            }

            animationOn = true;
        }
    }

    private void Initialize()
    {
        if (!initialized)
        {
            initialized = true;

            int index = 0;
            foreach (SwitchShipButton button in buttons)
            {
                button.index = index;

                if (index == selectedButton)
                {
                    // A zero duration applies the starting alpha at once, with button 0 treated as
                    // the selected one.
                    TweenAlphaForEach(button.showOnSelected, 0, 1);
                    TweenAlphaForEach(button.showOnContracted, 0, 0);
                }
                else
                {
                    TweenAlphaForEach(button.showOnSelected, 0, 0);
                    TweenAlphaForEach(button.showOnContracted, 0, 1);
                }

                index++;
            }
        }
    }

    void Update()
    {
        if (animationOn)
        {
            // The same fraction is used for every lerp, so each frame covers that share of the
            // remaining distance: at speed 10 and 60 fps, about a sixth. Lerp clamps at 1, so a
            // long frame snaps straight to the target.
            float delta = Time.deltaTime * animationSpeed;
            // Cleared first and set again only if some button is still moving, so the loop ends on
            // its own.
            animationOn = false;

            foreach (SwitchShipButton button in buttons)
            {
                MoveResize(button, delta);
                if (button.Moving)
                {
                    animationOn = true;
                }
            }
        }
    }

    private void MoveResize(SwitchShipButton button, float delta)
    {
        //animation
        Transform trans = button.button.transform;
        Vector3 pos = trans.localPosition;
        float x = Mathf.Lerp(pos.x, button.targetPos, delta);
        pos = new Vector3(x, pos.y, pos.z);

        trans.localPosition = pos;

        Vector3 scale = button.background.transform.localScale;
        float nextScale = Mathf.Lerp(scale.x, button.targetWidth, delta);
        scale = new Vector3(nextScale, scale.y, scale.z);

        button.background.transform.localScale = scale;
        
        Vector3 colCenter = button.collider.center;
        Vector3 colSize = button.collider.size;

        // The collider is centred at half the new width and given that width, so the click area
        // spans x from 0 to the background's scaled width.
        colCenter = new Vector3(nextScale / 2f, colCenter.y, colCenter.z);
        colSize = new Vector3(nextScale, colSize.y, colSize.z);

        button.collider.center = colCenter;
        button.collider.size = colSize;
    }

    private void TweenAlphaForEach(GameObject[] gameObject, float duration, int alpha)
    {
        foreach (GameObject go in gameObject)
        {
            TweenAlpha.Begin(go, duration, alpha);
        }
    }
}
