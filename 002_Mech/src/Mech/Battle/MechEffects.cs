/*
 * Reference-counts visual effects per mech so that overlapping sources can switch the same effect
 * on and off. The 3D controller is told to show an effect only when its count rises to one, and to
 * hide it only when the count falls to zero.
 */
using System.Collections.Generic;
using Mech.Model.MechParts;
using Mech.StaticData;
using UnityEngine;

namespace Mech.Battle
{
    public class MechEffects
    {
        private readonly Mech.Model.MechParts.Mech mech;
        private readonly Dictionary<VisualEffect, EffectHolder> effectsCounter = new Dictionary<VisualEffect, EffectHolder>();

        public MechEffects(Mech.Model.MechParts.Mech mech)
        {
            this.mech = mech;
        }

        public void TurnOnOffEffect(VisualEffect effect, bool onOff)
        {
            // NONE is ignored and never counted.
            if (effect == VisualEffect.NONE)
            {
                return;
            }
            EffectHolder counter;
            if (!effectsCounter.TryGetValue(effect, out counter))
            {
                counter = new EffectHolder();
                effectsCounter[effect] = counter;
            }
            // Example: on, on, off leaves the count at 1 and the effect showing; one more off
            // reaches 0 and hides it. An off with no matching on takes the count below zero, and
            // the next on then returns it to zero without showing anything.
            if (onOff)
            {
                int value = counter.IncValue();
                if (value == 1)
                {
                    Debug.LogError("Starting effect: " + effect);
                    mech.Mech3D.Controller.SetSkillEffectActive(effect, true);
                }
            }
            else
            {
                int value = counter.DecValue();
                if (value == 0)
                {
                    Debug.LogError("Ending effect: " + effect);
                    mech.Mech3D.Controller.SetSkillEffectActive(effect, false);
                }
            }
        }

        /// <summary>
        /// Hides every effect whose count is positive but leaves the counts as they are.
        /// </summary>
        public void Reset()
        {
            foreach (var entry in effectsCounter)
            {
                if (entry.Value.Value > 0)
                {
                    mech.Mech3D.Controller.SetSkillEffectActive(entry.Key, false);
                }
            }
        }

        public class EffectHolder
        {
            public int Value;

            public int IncValue()
            {
                return ++Value;
            }

            public int DecValue()
            {
                return --Value;
            }
        }
    }
}
