/*
 * Wires each Inspector button to an Addressables scene and a chapter ID. A click saves the
 * chapter, book, token and endpoint to UserPreferences, switches to landscape and starts a
 * coroutine that retries the load. Each attempt unloads the tracked scene, checks the download
 * size and, when something must be fetched, downloads dependencies while showing MB, speed and
 * time left. It then loads the scene in Single mode, watching for a stalled start and lost
 * connectivity. Download and load failures share one retry counter, and after the last failure the
 * screen goes back to portrait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AddressableAndroidSceneManager : MonoBehaviour
{
    /// <summary>
    /// sceneList, buttonList and chapterIds are parallel: element i of each list belongs to the
    /// same scene, and Start wires nothing unless all three counts match.
    /// </summary>
    public List<AssetReference> sceneList;
    public List<Button> buttonList; // Register buttons per scene in Inspector
    public List<int> chapterIds; // Register chapter IDs per scene in Inspector
    public int bookId; // Store bookId (same for all scenes)
    public GameObject loadingUI;
    public Image loadingImage;
    public TextMeshProUGUI loadingText;
    
    /// <summary>
    /// Handle of the scene this component last started loading; null means none is tracked, so the
    /// next attempt skips its unload step.
    /// </summary>
    private AsyncOperationHandle<SceneInstance>? _currentSceneHandle;
    private string pdfApiEndpoint = "https://api.coursehub.example/chaptertopics/list/withindex/by/chapterId?chapterId";
    private string savedAuthToken;
    /// <summary>
    /// Shared by the download text throttle and the reconnect adjustment: during a connection loss
    /// it keeps the time of the last normal loading frame.
    /// </summary>
    private float lastUpdateTime;

    void Start()
    {
        // A missing key gives an empty token, which is still saved on each click.
        savedAuthToken = PlayerPrefs.GetString("SavedAuthToken", "");
        // On any count mismatch no listeners are added, so every button stays inert.
        if (buttonList.Count != sceneList.Count || buttonList.Count != chapterIds.Count)
        {
            Debug.LogError("Mismatch between buttonList, sceneList, and chapterIds counts.");
            return;
        }

        // Assign OnClick listeners to buttons dynamically
        for (int i = 0; i < buttonList.Count; i++)
        {
            int index = i; // Fix closure issue
            // chapterIds is read when the button is clicked, not when the listener is added.
            buttonList[i].onClick.AddListener(() => LoadScene(index, chapterIds[index]));
        }
    }

    void LoadScene(int index, int chapterId)
    {
        // Only the path at the end of SmartSceneLoad, reached when every retry has failed, resets
        // this to portrait.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        
        // Preferences are saved before the coroutine starts, so they are stored even if every load
        // attempt fails.
        StoreUserPreferences(chapterId, savedAuthToken, bookId);
        StartCoroutine(SmartSceneLoad(sceneList[index], 3));
        
        // Assigned after StartCoroutine returns, that is, once the coroutine has run up to its
        // first yield.
        MyBack.sceneTypeMyBack = "Scene";
    }

    // Store user preferences before loading the scene
    private void StoreUserPreferences(int chapterId, string authToken, int bookId)
    {
        // Saves run in order; if one throws, the later ones are skipped, the error is logged and
        // the scene load still goes ahead.
        try
        {
           
            UserPreferences.SaveApiEndPoint(pdfApiEndpoint);
            UserPreferences.SaveAuthToken(authToken);
            UserPreferences.SaveChapterId(chapterId);
            UserPreferences.SaveBookId(bookId);
        }
        catch (Exception e)
        {
            Debug.LogError("Error saving preferences: " + e);
        }
    }

    /// <summary>
    /// maxRetries counts failed attempts: with 3, at most three download or load attempts run in
    /// total, and a success ends the loop early.
    /// </summary>
    IEnumerator SmartSceneLoad(AssetReference sceneAsset, int maxRetries = 3)
    {
        int retryCount = 0;
        
        while (retryCount < maxRetries)
        {
            // Runs at the start of every attempt, so a retry first unloads the scene handle stored
            // by the failed attempt.
            if (_currentSceneHandle.HasValue)
            {
                yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value, true);
                _currentSceneHandle = null;
            }

            ShowLoadingUI();
            float displayedProgress = 0f;
            float startTime = Time.time;
            lastUpdateTime = startTime;

            // Clear unused assets on low-end devices
            if (SystemInfo.systemMemorySize < 2048)
            {
                // systemMemorySize is in megabytes, so this cleanup runs only on devices reporting
                // under 2 GB of RAM, once per attempt.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }

            // Get scene size
            AsyncOperationHandle<long> sizeHandle = Addressables.GetDownloadSizeAsync(sceneAsset);
            yield return sizeHandle;
            // A failed size query is treated as having something to download, so it falls through
            // to the download path.
            bool nothingToDownload = sizeHandle.Status == AsyncOperationStatus.Succeeded && sizeHandle.Result == 0;
            Addressables.Release(sizeHandle);

            if (nothingToDownload)
            {
                loadingText.text = "Loading scene...";
            }
            else
            {
                // This wait has no time limit and does not use up a retry.
                while (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    loadingText.text = "No Internet. Waiting to reconnect...";
                    yield return new WaitForSeconds(2);
                }

                // Start asset download operation
                AsyncOperationHandle downloadHandle = Addressables.DownloadDependenciesAsync(sceneAsset, false);

                // The bar follows PercentComplete every frame, while the text is redrawn at most
                // every 0.5 s.
                while (!downloadHandle.IsDone)
                {
                    float currentProgress = downloadHandle.PercentComplete;
                    loadingImage.fillAmount = currentProgress;
                    
                    // Calculate download stats
                    DownloadStatus status = downloadHandle.GetDownloadStatus();
                    
                    if (Time.time - lastUpdateTime > 0.5f)
                    {
                        lastUpdateTime = Time.time;
                        UpdateDownloadProgressText(status, startTime, currentProgress);
                    }
                
                    yield return null;
                }

                // The handle is not auto-released, so it is released here once its status is read.
                bool downloadFailed = downloadHandle.Status == AsyncOperationStatus.Failed;
                Addressables.Release(downloadHandle);
                if (downloadFailed)
                {
                    retryCount++;
                    loadingText.text = $"Download Failed! Retrying ({retryCount}/{maxRetries})...";
                    yield return new WaitForSeconds(2);
                    // Skips the scene load and starts the next attempt at the top of the loop,
                    // which checks the size and reachability again.
                    continue; // Retry the loop
                }
            }

            // Load scene and activate immediately
            AsyncOperationHandle<SceneInstance> sceneHandle = Addressables.LoadSceneAsync(sceneAsset, 
                LoadSceneMode.Single, 
                true,    // Activate immediately
                100,     // Higher priority
                SceneReleaseMode.ReleaseSceneWhenSceneUnloaded);

            // Stored at once, so the next attempt or a later load can unload it even if this
            // attempt fails.
            _currentSceneHandle = sceneHandle;

            // Monitor for extended failures
            float loadTimeout = 30f;
            float loadStartTime = Time.time;
            bool sceneFailed = false;
            bool connectionLost = false;
            float lastTextTime = Time.time;

            while (!sceneHandle.IsDone)
            {
                // Counts as a stall only if the load is still under 1% after 30 s; a load that has
                // started to progress never times out.
                if (Time.time - loadStartTime > loadTimeout && sceneHandle.PercentComplete < 0.01f)
                {
                    sceneFailed = true; 
                    break;
                }

                // Check if internet connectivity was lost during loading
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (!connectionLost)
                    {
                        connectionLost = true;
                        loadingText.text = "Connection Lost. Reconnecting...";
                    }
                    // While offline, only the timeout check runs, every 2 s; the bar and text stay
                    // frozen.
                    yield return new WaitForSeconds(2);
                    continue;
                }
                
                if (connectionLost)
                {
                    connectionLost = false;
                    // Resume where we left off
                    loadingText.text = "Reconnected. Resuming...";
                    // lastUpdateTime still holds the last online frame, so the outage is added to
                    // startTime and left out of the speed figure; being offline from 10 s to 16 s
                    // shifts startTime by 6 s.
                    startTime += Time.time - lastUpdateTime; // Adjust timing
                }

                lastUpdateTime = Time.time;
                float currentPercent = sceneHandle.PercentComplete;
                // Closes deltaTime*3 of the gap each frame; at 60 fps that is 5%, so easing from 0
                // toward 0.5 shows 0.025 after the first frame.
                displayedProgress = Mathf.Lerp(displayedProgress, currentPercent, Time.deltaTime * 3f);
                loadingImage.fillAmount = displayedProgress;

                if (Time.time - lastTextTime > 0.5f)
                {
                    lastTextTime = Time.time;
                    UpdateDownloadProgressText(sceneHandle.GetDownloadStatus(), startTime, displayedProgress);
                }
            
                yield return null;
            }

            // After a stall break the handle is not released here; it stays in _currentSceneHandle
            // for the next attempt to unload.
            if (sceneFailed || sceneHandle.Status == AsyncOperationStatus.Failed)
            {
                retryCount++;
                loadingText.text = $"Scene Load Failed! Retrying ({retryCount}/{maxRetries})...";
                yield return new WaitForSeconds(2);
            }
            else
            {
                loadingImage.fillAmount = 1;
                loadingText.text = "Loading Complete!";
                yield return new WaitForSeconds(0.5f);
                HideLoadingUI();
                yield break; // Stop retrying if successful
            }
        }

        loadingText.text = "Failed after retries. Please try again later.";
        // Undoes the landscape switch made in LoadScene.
        Screen.orientation = ScreenOrientation.Portrait;
        HideLoadingUI();
    }

    // Helper method to update download progress text
    private void UpdateDownloadProgressText(DownloadStatus status, float startTime, float displayedProgress)
    {
        // Calculate MB 
        float downloadedMB = status.DownloadedBytes / (1024f * 1024f);
        float totalMB = status.TotalBytes / (1024f * 1024f);
                    
        // Calculate speed 
        float elapsedTime = Time.time - startTime;
        // Speed is measured from the attempt start; 5 MB after 10 s gives 0.5 MB/s, shown as 512
        // KB/s.
        float downloadSpeedMBps = elapsedTime > 0.1f ? downloadedMB / elapsedTime : 0;
                    
        // Estimate remaining time 
        float remainingMB = totalMB - downloadedMB;
        // Speeds at or below 0.01 MB/s give 0 and the text "--:--"; with 20 MB total, 5 MB done
        // and 0.5 MB/s, 15 MB remain, so 30 s shows as "00:30".
        float secondsRemaining = downloadSpeedMBps > 0.01f ? remainingMB / downloadSpeedMBps : 0;
        string timeRemainingText = secondsRemaining > 0 ? 
            $"{(int)secondsRemaining / 60:D2}:{(int)secondsRemaining % 60:D2}" : "--:--";
                    
        // Update UI
        loadingText.text = $"Downloading: {downloadedMB:F1}MB / {totalMB:F1}MB  " +
                          $"Speed: {downloadSpeedMBps*1024:F1}KB/s\n" +
                          $"Estimated: {timeRemainingText}  " +
                          $"Progress: {displayedProgress*100:F0}%";
    }

    void ShowLoadingUI()
    {
        loadingUI?.SetActive(true);
        // Called at the start of each attempt, so a retry restarts the bar from zero.
        loadingImage.fillAmount = 0;
        loadingText.text = "Initializing...";
    }

    void HideLoadingUI()
    {
        loadingUI?.SetActive(false);
    }
}
