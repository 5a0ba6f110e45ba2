/*
 * Empty sub view controller type for each step popup, which button lookup finds by its class name.
 */
using UI.View;

namespace Mech.Tutorial
{
	public class TutorialStepSubViewController : SubViewController
	{
	}
}
