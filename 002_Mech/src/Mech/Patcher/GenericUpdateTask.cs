/*
 * Base for a patch download task: subclasses supply StartDownload and a per-frame Update returning
 * a float, while this class holds the callbacks and a retry counter. Run starts the first
 * download, RetryDownload starts it again after a failure, and StartPostLoadingTask reports
 * success only if no error remains.
 */
using System;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.Patcher
{
    public abstract class GenericUpdateTask
    {
        /// <summary>
        /// Placeholders: {0} is megabytes here, the attempt number in the error prefix, and {0}/{1}
        /// the current and total counts in the progress message.
        /// </summary>
        protected const string DISK_SPACE_ERROR = "Error saving Dueling Blades update to disk! Make sure you have {0} Megabytes available.";
        protected const string UPDATING_COUNT_PRE_MESSAGE = "Downloading Update: ({0}/{1})";
        protected const string ERROR_DOWNLOADING_PATCH = "An error occured downloading the patch. Please check your internet and try again!";
        protected const string ERROR_ATTEMPT_PRE_MESSAGE = "[ERROR OCCURED: Attempt #{0}]";

        /// <summary>
        /// Allows three download attempts in all: the first plus two retries.
        /// </summary>
        protected const int MAX_ERROR_COUNT = 3;
        protected const int REQUIRED_MEGABYTES_FOR_GAME = 75;

        public abstract float Update();

        protected int retryDownloadCount = 0;
        protected bool errorOccured = false;

        protected readonly MonoBehaviourWrapper MonoBehaviourWrapper;
        protected readonly Action OnSuccessfulUpdate;
        protected readonly Action<String> SetStatusMessage;
        protected readonly Action<string> OnError;
        protected readonly string PatchURL;
        protected readonly int PatchCount;

        protected GenericUpdateTask(MonoBehaviourWrapper monoBehaviourWrapper, Action onSuccessfulUpdate, Action<String> setStatusMessage, Action<String> onError)
        {
            MonoBehaviourWrapper = monoBehaviourWrapper;
            OnSuccessfulUpdate = onSuccessfulUpdate;
            SetStatusMessage = setStatusMessage;
            OnError = onError;
        }

        public virtual void Run()
        {
            StartDownload();
        }

        protected abstract void StartDownload();
        

        public virtual void StartPostLoadingTask()
        {
            if(!errorOccured)
                OnSuccessfulUpdate();
        }

        protected virtual void RetryDownload()
        {
            // Pre-increment means the first failure makes the count 1 and retries, the second
            // makes it 2 and retries, and the third reaches 3 and reports ERROR_DOWNLOADING_PATCH
            // instead.
            if (++retryDownloadCount < MAX_ERROR_COUNT)
            {
                Debug.Log("Retrying download - " + retryDownloadCount);
                // Cleared so that a retry which succeeds still lets StartPostLoadingTask call
                // OnSuccessfulUpdate.
                errorOccured = false;
                StartDownload();
            }
            else
            {
                errorOccured = true;
                OnError(ERROR_DOWNLOADING_PATCH);
            }
        }
    }
}
