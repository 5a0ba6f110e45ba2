/*
 * Defines the task lifecycle that TaskExecutor drives: Setup prepares, Execute runs, Stop ends.
 * TaskImpl holds the owning executor and a typed template, and leaves Setup and Stop as optional
 * no-ops.
 */
namespace Mech.SceneControllers.TaskExecution {
	public interface Task {
		void Setup();
		void Execute();
		void Stop();
	}

	public abstract class TaskImpl<T>: Task 
		where T: TaskExecutor.TaskTemplate {
	
		protected readonly TaskExecutor TaskExecutor;
		private readonly TaskExecutor.TaskExecutionTemplate taskExecutionTemplate;
		protected readonly T Template;

		protected TaskImpl(TaskExecutor taskExecutor, T template) {
			TaskExecutor = taskExecutor;
			Template = template;
		}

		public virtual void Setup() {
		}

		public abstract void Execute();

		public virtual void Stop() {
		}
	}
}
