/*
 * Task that instantiates a copy of its template's prefab during Setup and keeps it inactive.
 * Execute activates the copy and Stop destroys it.
 */
using UnityEngine;
using Mech.GameData;

namespace Mech.SceneControllers.TaskExecution {
	public class SpawnGameObjectTask: TaskImpl<TaskExecutor.TaskSpawnGameObjectTemplate> {
		private GameObject spawnedGameObject = null;

		public SpawnGameObjectTask (TaskExecutor taskExecutor, TaskExecutor.TaskSpawnGameObjectTemplate template) : base( taskExecutor, template)
		{
		}

		public override void Setup()
		{
			spawnedGameObject = (GameObject) Object.Instantiate(Template.GameObject);
			if(Template.ParentObject != null) {
				Transform parentTransform = Template.ParentObject.transform;
				spawnedGameObject.transform.parent = parentTransform;
				// With a parent, the copy is reparented and also moved to the parent's position
				// and rotation. Without one, it keeps the prefab's own transform.
				spawnedGameObject.transform.position = parentTransform.position;
				spawnedGameObject.transform.rotation = parentTransform.rotation;
			}
			spawnedGameObject.SetActive(false);
		}

		public override void Execute()
		{
			if(spawnedGameObject != null) {
				spawnedGameObject.SetActive(true);
			}
		}

		public override void Stop()
		{
			if(spawnedGameObject != null) {
				Object.Destroy(spawnedGameObject);
			}
		}
	}
}
