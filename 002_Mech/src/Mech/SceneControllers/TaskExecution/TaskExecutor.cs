/*
 * MonoBehaviour that runs tasks built from inspector templates, either at set frames of an
 * animation or after a delay. Awake indexes the sound and game object spawn templates by TaskName
 * and builds one FrameTask per enabled frame template. It leaves the component enabled only for a
 * test executor; OnPlayAnimation later turns it on when a frame template matches the played
 * animation. While enabled, Update converts each playing animation's time into a frame number and
 * fires each frame task once per play, resetting them when the animation restarts.
 * LaunchDelayedTasks starts one coroutine per enabled delayed template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mech.GameData;

namespace Mech.SceneControllers.TaskExecution {
	public class TaskExecutor: MonoBehaviour {

		[Serializable]
		public abstract class TaskExecutionTemplate {
			public string TaskTemplateName;
			public bool Disabled = false;
		}

		[Serializable]
		public class FrameTaskTemplate: TaskExecutionTemplate {
			public string AnimationName;
			/// <summary>
			/// Both frames are counted at the configured AnimationFramesPerSecond. A
			/// FrameToForceStop of zero or less means the task is never force-stopped.
			/// </summary>
			public int FrameToExecute;
			public int FrameToForceStop;
		}
		
		[Serializable]
		public class DelayedTaskTemplate: TaskExecutionTemplate {
			public float DelayInSeconds;
		}
		
		private class FrameTask {
			internal readonly FrameTaskTemplate FrameTaskTemplate;
			internal readonly Task Task;
			/// <summary>
			/// Set once the task has been set up and executed; cleared on restart or on disable so
			/// the task can fire again.
			/// </summary>
			internal bool Launched;

			public FrameTask(FrameTaskTemplate frameTaskTemplate, Task task) {
				FrameTaskTemplate = frameTaskTemplate;
				Task = task;
			}
		}

		[Serializable]
		public class TaskTemplate {
			public string TaskName;
		}

		public class SpawnTemplate : TaskTemplate {
			public GameObject ParentObject;
		}

		[Serializable]
		public class TaskSpawnSoundTemplate : SpawnTemplate {
			public AudioClip Sound;
		}

		[Serializable]
		public class TaskSpawnGameObjectTemplate : SpawnTemplate {
			public GameObject GameObject;
		}

		public FrameTaskTemplate [] FrameTaskTemplates;
		private FrameTask [] FrameTasks = new FrameTask[0];
		public DelayedTaskTemplate [] DelayedTaskTemplates;

		/// <summary>
		/// A repeated TaskName overwrites the earlier entry. Game object templates are added after
		/// sound templates, so they win on a clash.
		/// </summary>
		private readonly Dictionary<string, TaskTemplate> taskTemplateMap = new Dictionary<string, TaskTemplate>();

		public TaskSpawnSoundTemplate [] SpawnSoundTemplates;
		public TaskSpawnGameObjectTemplate [] SpawnGameObjectTemplates;

		public bool TestExecutor = false;
		public Animation[] AnimationComponentsForFrameTasks;
		public bool RepeatTasks = true;
		/// <summary>
		/// Keyed by animation state name. The first map records whether the state's time has moved
		/// past zero since the last restart; the second stores a looping state's completion
		/// fraction from the previous frame.
		/// </summary>
		private readonly Dictionary<string, bool> AnimationIsPlaying = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> lastPercentageOfLoopingCompletion = new Dictionary<string, float>();

		void Awake() {
			foreach(TaskTemplate taskTemplate in SpawnSoundTemplates) {
				taskTemplateMap[taskTemplate.TaskName] = taskTemplate;
			}

			foreach(TaskTemplate taskTemplate in SpawnGameObjectTemplates) {
				taskTemplateMap[taskTemplate.TaskName] = taskTemplate;
			}

			if(FrameTaskTemplates.Length > 0) {
				SetupFrameTasks ();
			}

			// enabled decides whether Update runs. It stays off unless TestExecutor is set, until
			// OnPlayAnimation turns it on.
			enabled = TestExecutor;
		}

		public void OnPlayAnimation(string animationName) {
			bool hasFrameTasks = false;
			foreach(FrameTaskTemplate template in FrameTaskTemplates) {
				// Matches by suffix, so for example a template name "Fire" matches "Mech_Fire".
				// The component stays enabled only if the played animation has frame tasks.
				if(animationName.EndsWith(template.AnimationName)) {
					hasFrameTasks = true;
					break;
				}
			}
			enabled = hasFrameTasks;
		}

		private void SetupFrameTasks() {
			if(AnimationComponentsForFrameTasks == null) {
				Debug.LogError("Frame tasks can not be setup because there is no Animator set for TaskExecutor: " + name);
			} else {
				List<FrameTask> frameTasks = new List<FrameTask>();
				for (int i = 0; i < FrameTaskTemplates.Length; i++) {
					FrameTaskTemplate frameTaskTemplate = FrameTaskTemplates[i];
					if (!frameTaskTemplate.Disabled) {
						// Each enabled frame template gets one Task instance, created here and
						// reused on every repeat.
						frameTasks.Add(new FrameTask(frameTaskTemplate, CreateTask(taskTemplateMap[frameTaskTemplate.TaskTemplateName])));
					}
				}
				FrameTasks = frameTasks.ToArray();
			}
		}

		private bool AnimationIsAttached(string animationName) {
			foreach(Animation animation in AnimationComponentsForFrameTasks) {
				foreach(AnimationState animationState in animation) {
					if(animationState.name.EndsWith(animationName)) {
						Debug.Break();
						return true;
					}
				}
			}
			return false;
		}
	
		void Update() {
			if(FrameTasks.Length > 0) {
				UpdateFrameTasks();
			}
		}

		/// <summary>
		/// Clearing Launched lets every frame task fire again the next time the component is
		/// enabled.
		/// </summary>
		void OnDisable() {
			foreach(FrameTask frameTask in FrameTasks) {
				frameTask.Launched = false;
			}
		}


		private void UpdateFrameTasks() {
			foreach(Animation animation in AnimationComponentsForFrameTasks) {
				if(animation.isPlaying) {
					foreach(AnimationState aniState in animation) {
						
						bool animationIsPlaying = AnimationIsPlaying.ContainsKey(aniState.name) ? AnimationIsPlaying[aniState.name] : (AnimationIsPlaying[aniState.name] = false);
						if(!animationIsPlaying && aniState.time > 0) {
							animationIsPlaying = (AnimationIsPlaying[aniState.name] = true);
						}
						
						// Example: at time 2.5 s on a 1 s looping clip, completion is 2.5, reduced
						// to 0.5; at 30 frames per second that gives frame 15. Non-looping clips
						// keep the raw fraction.
						float currentCompletion = aniState.time / aniState.length;
						bool isLooping = aniState.clip.wrapMode == WrapMode.Loop;
						if(isLooping) {
							currentCompletion = currentCompletion - Mathf.Floor(currentCompletion);
						}
						
						float currentFrame = currentCompletion * aniState.length * GameContainer.Config.AnimationFramesPerSecond;
						
						if(RepeatTasks) {
							bool restart;
							if(isLooping) {
								float lastCompletion = lastPercentageOfLoopingCompletion.ContainsKey(aniState.name) ? lastPercentageOfLoopingCompletion[aniState.name] : (lastPercentageOfLoopingCompletion[aniState.name] = 0);
								// A looping clip counts as restarted when its completion fraction
								// drops, for example from 0.95 to 0.05; a non-looping clip
								// restarts when its time is back at zero.
								restart = currentCompletion < lastCompletion;
								lastPercentageOfLoopingCompletion[aniState.name] = currentCompletion;
							} else {
								restart = aniState.time == 0;
							}
							
							// A restart resets every frame task, not only the tasks tied to this
							// animation.
							if (animationIsPlaying && restart) {
								AnimationIsPlaying[aniState.name] = false;
								foreach(FrameTask frameTask in FrameTasks) {
									frameTask.Launched = false;
								}
							}
						}
						
						foreach (FrameTask frameTask in FrameTasks) {
							FrameTaskTemplate template = frameTask.FrameTaskTemplate;
							// Setup runs just before Execute, at the first frame at or past
							// FrameToExecute. Launched then stops the task from firing again until
							// a reset.
							if (!frameTask.Launched && currentFrame >= template.FrameToExecute && aniState.name.EndsWith(template.AnimationName)) {
								frameTask.Task.Setup();
								frameTask.Launched = true;
								frameTask.Task.Execute();
							} else if (frameTask.Launched && template.FrameToForceStop > 0 && currentFrame >= template.FrameToForceStop && aniState.name.EndsWith(template.AnimationName)) {
								frameTask.Task.Stop();
							}
						}
					}
				}
			}
		}
		
		public void LaunchDelayedTasks() {
			foreach(DelayedTaskTemplate delayedTaskTemplate in DelayedTaskTemplates) {
				if (!delayedTaskTemplate.Disabled) {
					// Each call creates new tasks, so calling this twice runs every delayed task
					// twice.
					StartCoroutine(StartDelayedTask(delayedTaskTemplate, CreateTask(taskTemplateMap[delayedTaskTemplate.TaskTemplateName])));
				}
			}
		}
		
		/// <summary>
		/// Delayed tasks get Setup, then Execute, after waiting DelayInSeconds.
		/// </summary>
		private IEnumerator StartDelayedTask(DelayedTaskTemplate delayedTaskTemplate, Task task) {
			yield return new WaitForSeconds(delayedTaskTemplate.DelayInSeconds);
			task.Setup();
			task.Execute();
		}
		
		/// <summary>
		/// Logs and returns null for a template that is neither a sound template nor a game object
		/// spawn template.
		/// </summary>
		private Task CreateTask(TaskTemplate taskTemplate) {
			Task task = null;
			if(taskTemplate is TaskSpawnSoundTemplate) {
				task = new SpawnSoundTask(this, (TaskSpawnSoundTemplate) taskTemplate);
			} else if (taskTemplate is TaskSpawnGameObjectTemplate) {
				task = new SpawnGameObjectTask(this, (TaskSpawnGameObjectTemplate) taskTemplate);
			} else {
				Debug.LogError("Unhandled task template type: " + taskTemplate.GetType().FullName);
			}
			return task;
		}
	}
}
