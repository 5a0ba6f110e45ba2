using UnityEngine;
using System;


namespace Toolbox.Util.Resources
{
	/// <summary>
	/// This interface defines an implementation for a resource container which is meant to be
	/// managed by the ResourceManager.
	/// </summary>
	internal interface ResourceContainer {
		
		/// <summary>
		/// This method is meant to be invoked when the resource manager destroys the resource.
		/// </summary>
		void UnloadResourceFromMemory();
		
		/// <summary>
		/// Use this property for storing and retrieving by the management utility the last time
		/// that this container is attempted to be destroyed due to a count equaling to 0 or less.
		/// </summary>
		System.DateTime StartDestroyTime {
			// Checked against the current time to decide when a container with a count of 0 or
			// less is destroyed.
			get;
			set;
		}
		
		/// <summary>
		/// This property can be queried for knowing whether or not the resource is currently
		/// being loaded.
		/// </summary>
		bool IsLoadingResource {
			// True while a load is still running after LoadResource was called.
			get;
		}
		
		/// <summary>
		/// This property represents the raw asset path (prefix not included) which can be used
		/// in the ResourceManager.GetResourceInstance() method.
		/// </summary>
		string RawAssetPath {
			// The same path is passed to GetResourceInstance, so it must not include the prefix.
			get;
		}
		
		/// <summary>
		/// This property can be queried to know if the object has no loaded resources. This is n
		/// necessary to keep the count of how many times this resource has been loaded and how
		/// times has it been unloaded.
		/// </summary>
		bool HasNoLoadedResources {
			// Expected to be true when LoadedCount is 0 or less.
			get;
		}
		
		/// <summary>
		/// This property can be queried to retrieve how many resources have been loaded with this
		/// container holding it. The resourcememory manager tracks the number of resources loaded
		/// and unloaded to know if a resource needs to be destroyed. It is very easy to keep this
		/// information using some self-implemented methods in the container part of the resource
		/// manager.
		/// </summary>
		int LoadedCount {
			// Raised on each load and lowered on each unload; at 0 or less the manager may destroy
			// the container and call UnloadResourceFromMemory.
			get;
			set;
		}
		
		/// <summary>
		/// This method is used for starting the loading of the container.
		/// </summary>
		LoadingStatus LoadResource();
	}
}
