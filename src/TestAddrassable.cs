/*
 * Reads launch arguments given as a custom-scheme URI, saves the chapter and API settings, and
 * downloads and opens an Addressables scene while a loading panel shows size, speed, time left and
 * progress. Awake ends every other running process with the same name and keeps this object across
 * scene loads. Start parses the URI and compares the version it carries with Application.version.
 * It then loads the scene, opens the website, or shows the update panel. DownloadAndLoadScene
 * fetches dependencies that are not cached before LoadSceneWithSmoothProgress opens the scene. The
 * quit paths release the scene handle and end the current process.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;


/// <summary>
/// The attribute names this class itself, so it adds no other component.
/// </summary>
[RequireComponent(typeof(TestAddrassable))]
public class TestAddrassable : MonoBehaviour
{
    public GameObject loadingUI;
    public GameObject appUpdateUI;
    public Image loadingImage;
    public TextMeshProUGUI loadingText;

    private string pdfApiEndpoint = "https://api.example/chaptertopics/list/withindex/by/chapterId?chapterId";
    public string pathFormat = "Assets/Scenes/{0}/{1}.unity";
    public string pdfApiAuthToken = "YOUR_AUTH_TOKEN";
    public int chapterId = 44;
    public string appVersion = "0.1.1.1";
    public int bookId = 36;
    public string wellaLio3DViewerInstaller = "https://downloads.example/desktop/3d-exe/WellaLio3DViewerInstaller.exe";

    // Addressables اور سین ڈاؤن لوڈ متغیرات
    private AsyncOperationHandle<SceneInstance>? _currentSceneHandle;


    public string assetKey;
    public string websiteUrl;

    private static TestAddrassable _instance;

    void Awake()
    {
        // Ending the other same-name processes first leaves this instance as the only one running.
        TerminateProcess();
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        string[] commandLineArgs = Environment.GetCommandLineArgs();

        foreach (string arg in commandLineArgs)
        {
            // Only arguments with the scheme prefix are parsed; without one, assetKey keeps its
            // Inspector value.
            if (arg.StartsWith("wellalio3dv:"))
            {
                Uri uri = new Uri(arg);
                string query = uri.Query;
                // Splitting on every "=" puts the k-th parameter's value, followed by "&" and the
                // next name, at index k, and cutting at "&" keeps just the value; for "?a=1&b=2",
                // index 1 is "1". Index 4 is not read.
                string[] queryParams = query.Split(new[] { "=" }, StringSplitOptions.None);
                string fileName = queryParams[1].Split(new[] { "&" }, StringSplitOptions.None)[0];
                pdfApiEndpoint = queryParams[2].Split(new[] { "&" }, StringSplitOptions.None)[0];
                // int.Parse throws on text that is not a number, which stops Start at this point.
                chapterId = int.Parse(queryParams[3].Split(new[] { "&" }, StringSplitOptions.None)[0]);
                appVersion = queryParams[5].Split(new[] { "&" }, StringSplitOptions.None)[0];
                bookId = int.Parse(queryParams[6].Split(new[] { "&" }, StringSplitOptions.None)[0]);

                // The token is the last 28 characters of the query, whichever parameter they fall
                // in.
                pdfApiAuthToken = query.Substring(query.Length - 28);
                // The URI path gives the folder and the first parameter gives the scene file name
                // in the Addressables key.
                assetKey = "Assets/Scenes/" + uri.AbsolutePath + "/" + fileName + ".unity";
                MonoBehaviour.print(assetKey);
            }
        }

        // The versions must match exactly as strings; otherwise the update panel is shown and
        // nothing loads.
        if (AppUpdated(appVersion))
        {
            if (!string.IsNullOrEmpty(assetKey))
            {
                LoadScene(
                    new AssetReference(assetKey));

                // Runs right after the coroutine starts, before the download finishes.
                StoreUserPreferences();
            }
            else
            {
                WebsiteOpen();
            }
        }
        else
        {
            loadingUI.SetActive(false);
            appUpdateUI.SetActive(true);
        }
    }

    bool AppUpdated(string appVersion)
    {
        return appVersion == Application.version;
    }

    void StoreUserPreferences()
    {
        try
        {

            // If one save throws, the error is logged and the saves after it are skipped.
            UserPreferences.SaveApiEndPoint(pdfApiEndpoint);
            UserPreferences.SaveAuthToken(pdfApiAuthToken);
            UserPreferences.SaveChapterId(chapterId);
            UserPreferences.SaveBookId(bookId);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    private void LoadScene(AssetReference scene)
    {
        ShowLoadingUI();
        StartCoroutine(DownloadAndLoadScene(scene));
    }

    private IEnumerator DownloadAndLoadScene(AssetReference sceneReference)
    {


        // 1. Check download size before starting
        AsyncOperationHandle<long> getSize = Addressables.GetDownloadSizeAsync(sceneReference);
        yield return getSize;

        long totalBytes = getSize.Result;
        // A negative size ends the coroutine while the loading panel is still shown.
        if (totalBytes < 0)
        {
            yield break;
        }

        // Convert total size to MB for display
        float totalMb = totalBytes / (1024f * 1024f);

        // Zero means every dependency is already cached, so the scene loads straight away.
        if (totalBytes > 0)
        {
            // Track download progress
            float startTime = Time.time;
            // Passing false keeps the handle valid for the polling loop below.
            AsyncOperationHandle downloadHandle = Addressables.DownloadDependenciesAsync(sceneReference, false);

            float speedKBps = 0f;
            float smoothingFactor = 0.3f;
            long lastDownloadedBytes = 0;
            float lastTime = Time.time;

            // Monitor download progress
            while (!downloadHandle.IsDone)
            {
                // Check for internet connectivity
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    loadingText.text = "Internet connection lost. Please reconnect.";
                    // Waits with no time limit until the network is reachable again; resetting
                    // lastDownloadedBytes makes the next speed sample count from zero.
                    yield return new WaitUntil(() => Application.internetReachability != NetworkReachability.NotReachable);
                    loadingText.text = "Connection restored. Resuming download...";
                    startTime = Time.time;
                    lastDownloadedBytes = 0;
                }

                float currentTime = Time.time;
                float progress = downloadHandle.PercentComplete;
                // Downloaded bytes are estimated as PercentComplete times the size queried
                // earlier.
                long downloadedBytes = (long)(progress * totalBytes);

                // Instantaneous speed
                float timeDiff = currentTime - lastTime;
                if (timeDiff > 0)
                {
                    float currentSpeed = (downloadedBytes - lastDownloadedBytes) / 1024f / timeDiff;
                    // Exponential smoothing: a previous 100 KB/s and a new sample of 200 KB/s give
                    // 0.3×200 + 0.7×100 = 130 KB/s.
                    speedKBps = speedKBps == 0 ? currentSpeed : smoothingFactor * currentSpeed + (1 - smoothingFactor) * speedKBps;
                }

                // Remaining time
                long remainingBytes = totalBytes - downloadedBytes;
                string remainingTime;
                if (speedKBps > 0.01f)
                {
                    // Example: 5120 KB left at 128 KB/s gives 40 s, shown as 00:40.
                    float remainingSeconds = (remainingBytes / 1024f) / speedKBps;
                    if (remainingSeconds > 3600)
                    {
                        remainingTime = "Over 1 hour";
                    }
                    else
                    {
                        TimeSpan timeSpan = TimeSpan.FromSeconds(Math.Min(remainingSeconds, 3600));
                        remainingTime = $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
                    }
                }
                else
                {
                    remainingTime = "Calculating...";
                }

                // Update progress and text
                loadingImage.fillAmount = progress;
                loadingText.text = $"Downloading Resources [{downloadedBytes / (1024f * 1024f):F2}MB/{totalMb:F2}MB]  " +
                                  $"Speed {speedKBps:F1}KB/s  " +
                                  $"Estimated Time Remaining: {remainingTime} \n" +
                                  $"Progress: {progress * 100f:F0}%";

                // Update for next iteration
                lastDownloadedBytes = downloadedBytes;
                lastTime = currentTime;

                // Takes one sample per frame.
                yield return null;
            }
        }

        // Load the scene
        yield return StartCoroutine(LoadSceneWithSmoothProgress(sceneReference));
    }

    private IEnumerator LoadSceneWithSmoothProgress(AssetReference sceneAsset)
    {
        // Unloads the scene this object loaded earlier before loading the next one.
        if (_currentSceneHandle.HasValue)
        {
            yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value);
            _currentSceneHandle = null;
        }

        // Single mode replaces the open scenes; the scene activates on load, and its handle is
        // released when it is unloaded.
        AsyncOperationHandle<SceneInstance> sceneHandle = Addressables.LoadSceneAsync(
            sceneAsset,
            LoadSceneMode.Single,
            true,
            100,
            SceneReleaseMode.ReleaseSceneWhenSceneUnloaded);

        _currentSceneHandle = sceneHandle;

        float displayedProgress = 0f;

        while (!sceneHandle.IsDone)
        {
            float targetProgress = sceneHandle.PercentComplete;
            float elapsedTime = 0f;

            // Each pass animates for half a second toward the progress read at its start, so the
            // bar trails the real progress.
            while (elapsedTime < 0.5f)
            {
                elapsedTime += Time.deltaTime;
                displayedProgress = Mathf.Lerp(displayedProgress, targetProgress, elapsedTime / 0.5f);
                UpdateLoadingUI(displayedProgress);
                yield return null;
            }

            displayedProgress = targetProgress;
        }

        UpdateLoadingUI(1f);
        // Keeps the full bar on screen for half a second before hiding the panel.
        yield return new WaitForSeconds(0.5f);

        HideLoadingUI();
    }

    private void ShowLoadingUI()
    {
        loadingUI.SetActive(true);
        loadingImage.fillAmount = 0f;
        loadingText.text = "Preparing download...";
    }

    private void HideLoadingUI()
    {
        loadingUI.SetActive(false);
    }

    /// <summary>
    /// Sets only the fill; the text keeps its last download message.
    /// </summary>
    private void UpdateLoadingUI(float progress)
    {
        loadingImage.fillAmount = progress;
    }


    void TerminateProcess()
    {
        Process currentProcess = Process.GetCurrentProcess();
        Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
        foreach (Process process in processes)
        {
            if (process.Id != currentProcess.Id)
            {
                KillProcess(process);
            }
        }
    }
    static void KillProcess(Process process)
    {
        try
        {
            process.Kill();
            // Waits up to 5000 ms for the exit; an exception from Kill or from the wait is caught
            // and printed.
            process.WaitForExit(5000);
        }
        catch
        {
            MonoBehaviour.print("Failed to terminate the instance.");
        }
    }

    void WebsiteOpen()
    {
        Application.OpenURL(websiteUrl);
        // Calls the quit handler directly, which releases the scene handle and kills the current
        // process.
        OnApplicationQuit();
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        // Killing the current process here means that destroying this object ends the app.
        KillProcess(Process.GetCurrentProcess());
    }

    void OnApplicationQuit()
    {
        if (_currentSceneHandle.HasValue)
        {
            Addressables.Release(_currentSceneHandle.Value);
        }
        KillProcess(Process.GetCurrentProcess());
    }

    public void QuitApp()
    {
        Debug.Log("terminating...");
        // Opens the installer link and then ends the app through the quit handler.
        Application.OpenURL(wellaLio3DViewerInstaller);
        OnApplicationQuit();
    }
}
