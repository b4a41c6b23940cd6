using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;
using System;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Script.MenuSceneLoad
{
    /// <summary>
    /// Buttons, scenes and chapter ids are matched by list index. Clicking a button saves
    /// preferences and loads its Addressables scene, showing download size, speed and connection
    /// messages.
    /// </summary>
    public class AddressableSceneManage : MonoBehaviour
    {
        // Serialized fields for linking scenes, buttons, and configurations in the Unity Inspector
        public List<AssetReference> sceneList;          // List of scenes to load
        public List<Button> buttonList;                 // List of corresponding buttons
        public List<int> chapterIds;                   // List of chapter IDs for each scene
        public int bookId;                              // Specific book ID for this scene manager
        public GameObject loadingUI;                    // UI shown during scene loading
        public Image loadingImage;                      // Progress bar for loading
        public TextMeshProUGUI loadingText;                    // Text showing progress percentage

        private AsyncOperationHandle<SceneInstance>? _currentSceneHandle; // Tracks the currently loaded scene
        private string savedAuthToken;
        private string pdfApiEndpoint = "https://api.books-platform.example/chaptertopics/list/withindex/by/chapterId?chapterId";

        private void Start()
        {
            // Load the stored authentication token from PlayerPrefs
            savedAuthToken = PlayerPrefs.GetString("SavedAuthToken", "");

            // Validate that all inspector lists are correctly populated and have matching counts
            if (buttonList.Count != sceneList.Count || buttonList.Count != chapterIds.Count)
            {
                Debug.LogError("Mismatch between buttonList, sceneList, and chapterIds counts.");
                return;
            }

            // Associate each button with its corresponding chapter ID and scene to load
            for (int i = 0; i < buttonList.Count; i++)
            {
                // The copy gives each lambda its own index. A for loop shares one variable across
                // all iterations.
                int index = i;                            // Capture the index in a local variable
                buttonList[i].onClick.AddListener(() =>
                {
                    LoadScene(index, chapterIds[index]);  // Call LoadScene with captured values
                });
            }
        }

        /// <summary>
        /// This method loads the specified scene in frontend.
        /// </summary>
        /// <param name="index">Index of the scene in sceneList</param>
        /// <param name="chapterId">Chapter ID for the scene being loaded</param>
        private void LoadScene(int index, int chapterId)
        {
            // Landscape is set before loading. A failed load switches back to portrait.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            // Store user preferences like chapter ID, auth token, and book ID
            StoreUserPreferences(chapterId, savedAuthToken, bookId);
            print(chapterId + " :chapterId");

            // Directly begin scene loading without fetching chapter names
            ShowLoadingUI(); // Show loading UI and begin the scene load
            StartCoroutine(LoadSceneWithSmoothProgress(sceneList[index]));
        }

        /// <summary>
        /// Store chapter ID, auth token, and book ID in player preferences.
        /// </summary>
        private void StoreUserPreferences(int chapterId, string authToken, int bookId)
        {
            // If one save throws, the error is logged, the remaining saves are skipped, and
            // loading still goes ahead.
            try
            {
                UserPreferences.SaveApiEndPoint(pdfApiEndpoint);
                UserPreferences.SaveAuthToken(authToken);
                UserPreferences.SaveChapterId(chapterId);
                UserPreferences.SaveBookId(bookId);
            }
            catch (Exception e)
            {
                Debug.LogError($"Error saving user preferences: {e}");
            }
        }

        /// <summary>
        /// Loads a scene asynchronously with smooth progress updates.
        /// </summary>
        private IEnumerator LoadSceneWithSmoothProgress(AssetReference sceneAsset)
        {
            // 1. Release previously loaded scene if valid
            if (_currentSceneHandle.HasValue)
            {
                // Only a handle from an earlier load by this same instance is released here.
                yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value, true);
                _currentSceneHandle = null;
            }

            float displayedProgress = 0f;
            bool connectionLostShown = false;
            float startTime = Time.time;
            float lastUpdateTime = startTime;

            ShowLoadingUI();

            // 2. Wait for internet before loading
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            loadingText.text = "No Internet Connection.\nWaiting to reconnect...";
            yield return new WaitForSeconds(1f);
        }
        

            // 3. Initialize the scene load
            var sceneHandle = Addressables.LoadSceneAsync(
                sceneAsset,
                LoadSceneMode.Single,
                activateOnLoad: true,
                priority: 100,
                releaseMode: SceneReleaseMode.ReleaseSceneWhenSceneUnloaded
            );

            _currentSceneHandle = sceneHandle;

            // 4. Timeout (safety)
            float loadTimeout = 30f;
            float loadStartTime = Time.time;
            bool sceneFailed = false;

            // 5. Track while loading
            while (!sceneHandle.IsDone)
            {
                // Fails only if nothing has started after 30 s. A slow load that is making
                // progress never times out. The clock keeps running while offline.
                if (Time.time - loadStartTime > loadTimeout && sceneHandle.PercentComplete < 0.01f)
                {
                    sceneFailed = true;
                    break;
                }

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (!connectionLostShown)
                    {
                        loadingText.text = "Internet Connection Lost\nAttempting to reconnect...";
                        connectionLostShown = true;
                    }
                    yield return null;
                    continue;
                }

                // Resume message
                if (connectionLostShown)
                {
                    connectionLostShown = false;
                    loadingText.text = "Connection Restored\nResuming download...";
                    // Moves startTime forward by the offline gap so the speed excludes it. For
                    // example, 5 s offline moves it 5 s later.
                    startTime += (Time.time - lastUpdateTime);
                }

                lastUpdateTime = Time.time;

                var status = sceneHandle.GetDownloadStatus();
                float rawProgress = sceneHandle.PercentComplete;

                // Smooth the progress
                displayedProgress = Mathf.Lerp(displayedProgress, rawProgress, Time.deltaTime * 3f);

                // Update UI
                loadingImage.fillAmount = displayedProgress;

                // TotalBytes is 0 when nothing needs downloading, so only a percentage is shown.
                if (status.TotalBytes > 0)
                {
                    UpdateDownloadProgressText(status, startTime, displayedProgress);
                }
                else
                {
                    loadingText.text = $"Loading Scene: {(displayedProgress * 100f):F0}%";
                }

                yield return null;
            }

            // 6. Handle failure
            if (sceneFailed || sceneHandle.Status == AsyncOperationStatus.Failed)
            {
                // A failure hides the loading UI without showing any message.
                HideLoadingUI();

                Screen.orientation = ScreenOrientation.Portrait;
                yield break;
            }

            // 7. Successful load
            loadingImage.fillAmount = 1f;
            loadingText.text = "Loading Complete!";

            yield return new WaitForSeconds(0.5f);
            HideLoadingUI();
        }


        /// <summary>
        /// Updates the download progress text in the UI with size and speed information.
        /// </summary>
        /// <param name="status">The current download status from Addressables.</param>
        /// <param name="startTime">The time when downloading started, used for calculating speed.</param>
        /// <param name="displayedProgress">The smoothed progress value to display.</param>
        private void UpdateDownloadProgressText(DownloadStatus status, float startTime, float displayedProgress)
        {
            // Converts with 1024×1024 bytes per MB.
            double downloadedMB = status.DownloadedBytes / (1024.0 * 1024.0);
            double totalMB = status.TotalBytes / (1024.0 * 1024.0);


            float elapsedTime = Time.time - startTime;
            // Average speed since startTime. It stays 0 for the first 0.1 s to avoid huge early
            // values.
            float speed = elapsedTime > 0.1f ? (float)(downloadedMB / elapsedTime) : 0f;

            double remainingMB = totalMB - downloadedMB;
            // For example, 20 MB left at 0.5 MB/s gives 40 s, shown as 00:40. A speed of 0.01 MB/s
            // or less shows "--:--".
            float timeRemainingSeconds = speed > 0.01f ? (float)(remainingMB / speed) : 0f;

            // Minutes are not capped, so 3725 s shows as 62:05.
            string timeRemainingText = timeRemainingSeconds > 0
                ? $"{(int)timeRemainingSeconds / 60:D2}:{(int)timeRemainingSeconds % 60:D2}"
                : "--:--";

            // speed * 1024 turns MB/s into KB/s. For example, 0.5 shows as 512.0KB/s.
            loadingText.text =
                $"Downloading: {downloadedMB:F1}MB / {totalMB:F1}MB  " +
                $"Speed: {speed * 1024:F1}KB/s\n" +
                $"Estimated: {timeRemainingText} " +
                $"Progress: {displayedProgress * 100:F0}%";
        }

        /// <summary>
        /// Show the loading UI and reset progress bar.
        /// </summary>
        private void ShowLoadingUI()
        {
            loadingUI.SetActive(true);
            loadingImage.fillAmount = 0f;
            loadingText.text = "Loading... 0%";
        }

        /// <summary>
        /// Hide the loading UI.
        /// </summary>
        private void HideLoadingUI()
        {
            loadingUI.SetActive(false);
        }

        /// <summary>
        /// Update the progress bar and percentage text.
        /// </summary>
        /// <param name="progress">Progress value between 0 and 1</param>
        private void UpdateLoadingUI(float progress)
        {
            loadingImage.fillAmount = progress; // Update fill amount to represent progress
            loadingText.text = $"Loading... {progress * 100:F0}%"; // Show percentage to user
        }
    }
}
