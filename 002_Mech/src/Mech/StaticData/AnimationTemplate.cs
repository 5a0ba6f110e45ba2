/*
 * Names one animation; CommonAnimations keeps a list of these.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
	public class AnimationTemplate
	{
		public string Name;
	}
}
