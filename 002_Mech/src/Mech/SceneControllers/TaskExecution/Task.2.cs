namespace Mech.SceneControllers.TaskExecution
{
	/// <summary>
	/// Setup, Execute and Stop are separate calls; the shown contract fixes no order.
	/// </summary>
	public interface Task
	{
		void Setup ();
		void Execute ();
		void Stop ();
	}
}
