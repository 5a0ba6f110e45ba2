using Ionic.Zip;
using Mech.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.Patcher
{
    /// <summary>
    /// Downloads patch archives numbered from the starting index up to patchFileCount - 1. Each one
    /// is unzipped on a background thread while the next one downloads.
    /// </summary>
    public class GamePatchTask : GenericUpdateTask
    {
        WWW fullUpdateDownload;
        List<String> allFilePaths = new List<string>();
        PatchStatus patchStatus = PatchStatus.NOT_STARTED;
        int currentPatchFileIndex;
        readonly string unzipPath;
        int completedPatchCount = 0;
        Action<int> onSuccessPatchFile;
        readonly String fullPatchURL;
        readonly int patchFileCount;

        public GamePatchTask(MonoBehaviourWrapper monoBehaviourWrapper, Action onSuccessfulUpdate, Action<String> setStatusMessage, Action<String> onError, String fullPatchURL, int patchFileCount, int currentPatchFileIndex, Action<int> onSuccessPatchFile) : base(monoBehaviourWrapper, onSuccessfulUpdate, setStatusMessage, onError)
        {
            this.fullPatchURL = fullPatchURL;
            this.patchFileCount = patchFileCount;
            this.currentPatchFileIndex = currentPatchFileIndex;
            unzipPath = CacheUtil.GetCacheDataPath();
            this.onSuccessPatchFile = onSuccessPatchFile;
        }

        public override float Update()
        {
            // Progress stays 0 until the current download reports both done and full progress.
            float currentProgress = patchStatus == PatchStatus.COMPLETE ? 1 : 0;
            if (fullUpdateDownload != null)
            {
                if (fullUpdateDownload.isDone && fullUpdateDownload.progress == 1)
                {
                    if (fullUpdateDownload.error == null)
                    {
                        Debug.Log("Patch file downloaded : " + patchStatus);
                        switch (patchStatus)
                        {
                            case PatchStatus.NOT_STARTED:
                                patchStatus = PatchStatus.STARTED;
                                MonoBehaviourWrapper.StartCoroutine(OnCompletedDownload());
                                currentProgress = 0;
                                break;
                            case PatchStatus.STARTED:
                                currentProgress = .99f;
                                break;
                            case PatchStatus.COMPLETE:
                                currentProgress = 1f;
                                StartPostLoadingTask();
                                break;
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Error downloading log file: " + fullUpdateDownload.error);
                        errorOccured = true;
                        RetryDownload();
                    }
                }
                else
                {
                    currentProgress = Mathf.Min(fullUpdateDownload.progress, .99f);
                }
            }
            // Overall progress counts files already finished plus the fraction of the current one.
            // For example, with index 2 of 5 at 0.5, the result is (0.5 + 2) / 5 = 0.5.
            return (currentProgress + currentPatchFileIndex) / (float)patchFileCount;
        }

        protected override void StartDownload()
        {
            SetCurrentPatchStatusMessage();
            // The previous request is disposed before a new one is made. The bytes being unzipped
            // were already copied out in OnCompletedDownload.
            if(fullUpdateDownload != null)
            {
                fullUpdateDownload.Dispose();
                fullUpdateDownload = null;
                GC.Collect();
            }
            // fullPatchURL is a format string that receives the patch index as {0}.
            Debug.Log("Download URL: " + (String.Format(fullPatchURL, currentPatchFileIndex)));
            fullUpdateDownload = new WWW(String.Format(fullPatchURL, currentPatchFileIndex));
        }

        IEnumerator OnCompletedDownload()
        {
            bool isAllDownloadsComplete = (currentPatchFileIndex + 1) == patchFileCount;
            Debug.Log("Current patch file index: " + currentPatchFileIndex + " completed? : " + isAllDownloadsComplete + " patchFileCount: " + patchFileCount);

            // copy the index of the file to unzip since it could be incremented before it is initialized
            int activeExtractingPatchIndex = currentPatchFileIndex;
            // draw the bytes to unzip before they are changed via increment or startDownload
            byte[] bytesToUnzip = fullUpdateDownload.bytes;

            Thread thread = new Thread(delegate ()
            {
                UnzipAssetbundles(bytesToUnzip);
            });
            // Lowest priority keeps extraction from competing with the main thread.
            thread.Priority = System.Threading.ThreadPriority.Lowest;
            thread.Start();

            // The next download starts before the wait below. This lets the download and the
            // extraction overlap.
            if (!isAllDownloadsComplete)
            {
                currentPatchFileIndex++;
                StartDownload();
                patchStatus = PatchStatus.NOT_STARTED;
            }
            // Polled once per frame until the unzip thread has ended.
            while (thread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                yield return 0;
            }
            if(!errorOccured)
            {
                onSuccessPatchFile.Invoke(activeExtractingPatchIndex);
            }

            // Completion is judged by the number of extracted archives, not by the download index.
            // It therefore only matches when the starting index was 0.
            if (completedPatchCount == patchFileCount)
            {
                patchStatus = PatchStatus.COMPLETE;
                SetStatusMessage("Patch completed!");
            }
            else
            {
                SetCurrentPatchStatusMessage();
            }
            GC.Collect();
        }

        void UnzipAssetbundles(byte[] bytesToUnzip)
        {
            using (ZipFile zip = Ionic.Zip.ZipFile.Read(new MemoryStream(bytesToUnzip)))
            {
                foreach (ZipEntry e in zip)
                {
                    // Entry names are joined by plain concatenation, so unzipPath must end with a
                    // separator.
                    string destinationFilePath = unzipPath + e.FileName;

                    // Entries that resolve outside the cache folder, for example through "../",
                    // are skipped.
                    if (!IsInsideUnzipPath(destinationFilePath))
                    {
                        Debug.LogError("Skipping zip entry outside of the cache folder: " + e.FileName);
                        continue;
                    }

                    if (e.IsDirectory)
                    {
                        if (!Directory.Exists(destinationFilePath))
                        {
                            Directory.CreateDirectory(destinationFilePath);
                        }
                    }
                    else
                    {
                        // Cuts the path at the last '/'. This relies on entry names using forward
                        // slashes.
                        string dirPath = destinationFilePath.Substring(0, destinationFilePath.LastIndexOf('/'));
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }

                        try
                        {
                            Stream fs = new FileStream(destinationFilePath, FileMode.Create);
                            e.Extract(fs);
                            fs.Close();
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError("Error extracting file " + destinationFilePath + " with exception" + ex);
                            errorOccured = true;
                            OnError(String.Format(DISK_SPACE_ERROR, REQUIRED_MEGABYTES_FOR_GAME));
                            // The first failed file stops this archive, but the archive is still
                            // counted as completed below.
                            break;
                        }
                    }

                    Thread.Sleep(1);
                    lock (allFilePaths)
                    {
                        allFilePaths.Add(destinationFilePath);
                    }
                }

                zip.Dispose();
            }
            // Runs on the worker thread and is read by the coroutine after the thread stops.
            completedPatchCount++;
        }

        private bool IsInsideUnzipPath(string filePath)
        {
            // Appending "_" and taking the directory name gives the cache folder itself, whether
            // or not unzipPath ends in a separator.
            string root = Path.GetDirectoryName(Path.GetFullPath(unzipPath + "_"));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            // The root ends in a separator, so a sibling folder that shares a name prefix with it
            // does not match.
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.Ordinal);
        }

        void SetCurrentPatchStatusMessage()
        {
            SetStatusMessage(String.Format(UPDATING_COUNT_PRE_MESSAGE, (currentPatchFileIndex + 1), patchFileCount));
        }

        protected override void RetryDownload()
        {
            base.RetryDownload();
            // The state goes back to NOT_STARTED only if a retry was actually started.
            if (!errorOccured)
                patchStatus = PatchStatus.NOT_STARTED;
        }

        public override void StartPostLoadingTask()
        {
            base.StartPostLoadingTask();
            fullUpdateDownload.Dispose();
            fullUpdateDownload = null;
            foreach (string file in allFilePaths)
            {
                GameAssetUpdaterUtil.UpdateCachedDataFileCloudPermissions(file);
            }
        }

        enum PatchStatus
        {
            NOT_STARTED, STARTED, COMPLETE
        }
    }
}
