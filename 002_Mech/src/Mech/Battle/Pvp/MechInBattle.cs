/*
 * Wraps a mech for one battle and accumulates damage against its TotalHp, raising a callback on
 * each hit.
 */
using System;
using Mech.Network.Packets;
using Mech.StaticData;
using UnityEngine;

namespace Mech.Battle.Pvp
{
    public class MechInBattle
    {
        public Mech.Model.MechParts.Mech mech;
        public int damageReceived;
        public bool Used;
        public Action<int> OnReceivedDamage;

        public MechInBattle(Mech.Model.MechParts.Mech mech)
        {
            this.mech = mech;
        }

        public bool IsAlive()
        {
            return mech.MechStats.TotalHp > damageReceived;
        }

        public void AddDmg(int dmg)
        {
            // Damage is only added, never capped; the callback receives this hit's amount, not the
            // total.
            damageReceived += dmg;
            if (OnReceivedDamage != null)
            {
                OnReceivedDamage(dmg);
            }
        }

        public int Hp
        {
            get
            {
                // Example: TotalHp 500 and 620 damage gives -120, which is clamped to 0; IsAlive
                // turns false once damage reaches TotalHp.
                var hp = mech.MechStats.TotalHp - damageReceived;
                if (hp < 0)
                {
                    hp = 0;
                }
                return hp;
            }
        }

        public float HpPerecent
        {
            get { return (float)Hp/MaxHp; }
        }

        public int MaxHp
        {
            get { return mech.MechStats.TotalHp; }
        }
    }
}
