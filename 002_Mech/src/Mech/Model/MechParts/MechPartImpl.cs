/*
 * Generic base for concrete parts that keeps the template typed as T, so subclasses read
 * type-specific template fields through Template without casts.
 */
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Stats.Modifiers;

namespace Mech.Model.MechParts
{
    public class MechPartImpl<T> : MechPart where T : MechPartTemplate
    {
        public readonly T Template;

        public MechPartImpl(T itemTemplate, int maxLevel, long uniqueId, MechPartEnhancementInfo enhanceInfo) : base(itemTemplate, maxLevel, uniqueId, enhanceInfo)
        {
            this.Template = itemTemplate;
        }
    }
}
