/*
 * Holds a list of AnimationTemplate entries, starting empty.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{

	public class CommonAnimations
	{
        public List<AnimationTemplate> Animations = new List<AnimationTemplate>();
    }
}
