/*
 * Shows a loading screen and, while the device reports no internet, polls every 3 s until it is
 * reachable. It then tweens the bar to 75% and 100% on fixed timings before switching to portrait
 * and loading the named scene. The bar follows the tweens, not real load progress.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LodingManager : MonoBehaviour
{
    [SerializeField] private Slider loadingBar;
    [SerializeField] private GameObject loadingScreen;
    [SerializeField] private TextMeshProUGUI loadingText;
    [SerializeField] private string sceneName;

    private void Start()
    {
        CheckInternetAndLoadScene(sceneName);
    }

    void CheckInternetAndLoadScene(string sceneName)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No internet connection. Please connect to proceed.");
            ShowNoInternetWarning();
            // The first retry runs after 1 s and then every 3 s; RetryConnection calls back into
            // this method, whose CancelInvoke stops the repeating.
            InvokeRepeating("RetryConnection", 1f, 3f); // Retry connection repeatedly
            return;
        }

        CancelInvoke("RetryConnection"); // Stop retrying if the connection is restored
        LoadSceneWithProgress(sceneName);
    }

    void ShowNoInternetWarning()
    {
        loadingScreen.SetActive(true);
        loadingText.text = "No internet connection. Please connect...";
        loadingBar.value = 0;
    }

    void RetryConnection()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("Internet connection restored. Proceeding with the loading process.");
            CheckInternetAndLoadScene(sceneName);
        }
    }

    void LoadSceneWithProgress(string sceneName)
    {
        loadingScreen.SetActive(true);
        StartLoading(sceneName);
    }

    void StartLoading(string sceneName)
    {
        // Timeline: 0.6 s to 0.75, a 0.5 s delay, 0.2 s to 1, then a 1 s delay, so the scene loads
        // about 2.3 s after this starts.
        DOTween.To(() => loadingBar.value, x => loadingBar.value = x, 0.75f, 0.6f) // Load to 75%
            .OnUpdate(() => UpdateLoadingText(loadingBar.value))
            .OnComplete(() =>
            {
                DOTween.To(() => loadingBar.value, x => loadingBar.value = x, 1f, 0.2f) // Load to 100%
                    .SetDelay(0.5f) // Wait before starting
                    .OnUpdate(() => UpdateLoadingText(loadingBar.value))
                    .OnComplete(() =>
                    {
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            Screen.orientation = ScreenOrientation.Portrait;
                            // The scene switch happens at the end of the frame, so the next line
                            // still runs on this object.
                            SceneManager.LoadScene(sceneName);
                            loadingScreen.SetActive(false);
                        });
                    });
            });
    }

    void UpdateLoadingText(float value)
    {
        // Rounds to the nearest percent; 0.746 shows "75%".
        int percentage = Mathf.RoundToInt(value * 100); 
        loadingText.text = percentage + "%"; 
    }

    private void OnDestroy()
    {
       // Stops every active tween in the app, including any pending delayed call.
       DOTween.KillAll(); 
    }
}
