/*
 * Ends other running processes that share this app's process name, keeps itself alive across scene
 * loads and builds an Addressables key from a matching command-line argument. It then loads that
 * scene in Single mode with a progress bar that is eased in half-second windows. When it is
 * destroyed or the app quits, it releases the tracked handle and ends its own process.
 */
using System;
using System.Collections;
using System.Diagnostics;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Process = System.Diagnostics.Process;

public class AddressableSceneManager3DViewer : MonoBehaviour
{
    public GameObject loadingUI;
    public Image loadingImage;
    public TextMeshProUGUI loadingText;
    public TextMeshProUGUI urlDebugText;
    private AsyncOperationHandle<SceneInstance>? _currentSceneHandle;
    /// <summary>
    /// {0} takes the URI's AbsolutePath and {1} the query text after the first '='; a path
    /// "/Physics" and query "?name=Lens" give "Assets/Scenes/Physics/Lens.unity".
    /// </summary>
    public string pathFormat = "Assets/Scenes{0}/{1}.unity";

    /// <summary>
    /// Set from a matching command-line argument in Start; if none matches, the Inspector value is
    /// used.
    /// </summary>
    public string assetKey;

    void Awake()
    {
        // kill other app instance immediately for lesser ram consumption 
        TerminateProcess();
        // Kept across scene loads, so the Single-mode load does not destroy this object or stop
        // its coroutine.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        foreach (string arg in Environment.GetCommandLineArgs())
        {
            // Each matching argument overwrites assetKey, so the last one wins.
            if (arg.StartsWith("wellalio3dv:"))
            {
                Uri myUri = new Uri(arg);
                // A query without '=' gives IndexOf -1, so Substring(0) keeps the whole query,
                // including its '?'.
                assetKey = string.Format(pathFormat, myUri.AbsolutePath, (myUri.Query).Substring(myUri.Query.IndexOf("=") + 1));
                urlDebugText.text = $"assetKey: {assetKey}";
            }
        }

        if(!string.IsNullOrEmpty(assetKey))
            LoadScene(new AssetReference(assetKey));
        else
            Debug.LogError("Invalid Asset Key: Scene loading skipped!");
    }

    private void LoadScene(AssetReference scene)
    {
        ShowLoadingUI();
        StartCoroutine(LoadSceneWithSmoothProgress(scene));
    }

    IEnumerator LoadSceneWithSmoothProgress(AssetReference sceneAsset)
    {
        // Unload previous scene
        if (_currentSceneHandle.HasValue)
        {
            yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value, true);
            _currentSceneHandle = null;
        }

        // Start async scene load
        AsyncOperationHandle<SceneInstance> sceneHandle = Addressables.LoadSceneAsync(sceneAsset, 
            LoadSceneMode.Single, 
            true,    // Activate immediately
            100,     // Higher priority
            SceneReleaseMode.ReleaseSceneWhenSceneUnloaded);

        _currentSceneHandle = sceneHandle;

        // Smooth progress tracking
        float displayedProgress = 0f;

        while (!sceneHandle.IsDone)
        {
            // Get real progress from Unity
            float targetProgress = sceneHandle.PercentComplete;

            // Smooth progress using Lerp
            float elapsedTime = 0f;
            // The eased value is driven for about 0.5 s toward one PercentComplete sample; the
            // lerp factor grows from 0 to 1 across the window.
            while (elapsedTime < 0.5f)
            {
                elapsedTime += Time.deltaTime;
                displayedProgress = Mathf.Lerp(displayedProgress, targetProgress, elapsedTime / 0.5f);
                UpdateLoadingUI(displayedProgress);
                yield return null; // Wait a frame
            }

            // Make sure UI matches actual progress
            displayedProgress = targetProgress;
        }

        UpdateLoadingUI(1); // Set 100% when done
        yield return new WaitForSeconds(0.5f); // Small delay before hiding UI
        HideLoadingUI();
    }

    void ShowLoadingUI()
    {
        loadingUI.SetActive(true);
        loadingImage.fillAmount = 0;
        loadingText.text = "Loading... 0%";
    }

    void HideLoadingUI()
    {
        loadingUI.SetActive(false);
    }

    void UpdateLoadingUI(float progress)
    {
        loadingImage.fillAmount = progress;
        loadingText.text = $"Loading... {(progress * 100):F0}%";
    }

    private void TerminateProcess()
    {
        Process currentProcess = Process.GetCurrentProcess();
        // Matches by process name and skips the current process ID.
        foreach (var process in Process.GetProcessesByName(currentProcess.ProcessName))
        {
            if (process.Id != currentProcess.Id)
            {
                KillProcess(process);
            }
        }
    }

    private static void KillProcess(Process process)
    {
        try
        {
            process.Kill();
            // WaitForExit blocks the main thread until the target exits; an exception from either
            // call is only logged.
            process.WaitForExit();
        }
        catch
        {
            Debug.LogWarning($"Failed to terminate the instance.");
        }
    }

    void OnDestroy()
    {
        // Clear Unity asset memory
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Debug.Log("Scene destroyed. Resources cleaned.");
        // Ends the current process after the cleanup above.
        KillProcess(Process.GetCurrentProcess());
    }

    void OnApplicationQuit()
    {
        // Release Addressables references
        if (_currentSceneHandle.HasValue)
        {
            // Released before the process is killed on the next line.
            Addressables.Release(_currentSceneHandle.Value);
        }

        KillProcess(Process.GetCurrentProcess());
    }
}
