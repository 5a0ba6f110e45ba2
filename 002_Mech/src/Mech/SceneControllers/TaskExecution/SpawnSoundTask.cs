/*
 * Task that plays its template's clip once at a world position on Execute, scaled by the
 * configured sound effects volume.
 */
using UnityEngine;
using Mech.GameData;

namespace Mech.SceneControllers.TaskExecution {
	public class SpawnSoundTask: TaskImpl<TaskExecutor.TaskSpawnSoundTemplate> {
		
		public SpawnSoundTask (TaskExecutor taskExecutor, TaskExecutor.TaskSpawnSoundTemplate template) : base( taskExecutor, template)
		{
		}

		public override void Execute()
		{
			// Falls back to the executor's own position when the template has no parent object.
			Vector3 position = (Template.ParentObject == null) ? TaskExecutor.transform.position : Template.ParentObject.transform.position;
			AudioSource.PlayClipAtPoint(Template.Sound, position, GameContainer.Config.SoundEffectsVolume);
		}

		public override void Stop()
		{
		}
	}
}
