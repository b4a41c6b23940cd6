/*
 * Keeps a persistent singleton that checks a stored login against a user-view web endpoint at a
 * fixed interval. Start loads the token, username and expiry from PlayerPrefs, and starts
 * CheckSessionValidity only when both token and username are present. Each pass waits while
 * another check is running, a scene is loading, or the login scene is active. Otherwise it checks
 * the expiry, calls the endpoint with a bearer token and retries connection errors. An expired
 * token, an HTTP error status or a username mismatch all lead to ClearSessionData and then
 * RedirectToLogin.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SesionManager : MonoBehaviour
{
    /// <summary>
    /// Parsed by JsonUtility from the response body; only item.userName is checked.
    /// </summary>
    [Serializable]
    public class UserViewResponse
    {
        public string message;
        public int messageType;
        public int responseCode;
        public UserItem item;
    }

    [Serializable]
    public class UserItem
    {
        public int instituteId;
        public string userName;
        public string nickName;
        public string mobileNo;
        public int userType;
        public string userPhoto;
        public string[] roleList;
        public int userStatus;
        public string address;
        public int thanaId;
        public int districtId;
        public int? divisionId;
        public string thanaName;
        public string districtName;
        public string divisionName;
        public string instituteName;
        public string userInstituteName;
    }

    [SerializeField] private string userViewUrl = "https://apiservice.example/user/view";
    [SerializeField] private string loginSceneName = "LoginScene";
    /// <summary>
    /// Seconds between passes; the same wait is used when a pass is skipped.
    /// </summary>
    [SerializeField] private float checkInterval = 30f;
    /// <summary>
    /// Connection-error attempts per pass before the pass gives up and keeps the session.
    /// </summary>
    [SerializeField] private int maxRetries = 3;

    private string _authToken;
    private string _username;
    /// <summary>
    /// Compared directly with Time.time, which counts seconds since the app started.
    /// </summary>
    private int _tokenExpiry;
    private bool _isChecking = false;
    private bool _isSceneLoading = false;

    public static SesionManager Instance { get; private set; }

    private void Awake()
    {
        // A duplicate destroys its whole GameObject and returns before subscribing to sceneLoaded.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void Start()
    {
        _authToken = PlayerPrefs.GetString("SavedAuthToken", "");
        _username = PlayerPrefs.GetString("LoggedInUsername", "");
        _tokenExpiry = PlayerPrefs.GetInt("TokenExpiry", 0);

        // GetString returns the empty default when a key is missing, which counts as not logged
        // in.
        if (string.IsNullOrEmpty(_authToken) || string.IsNullOrEmpty(_username))
        {
            RedirectToLogin();
            return;
        }

        StartCoroutine(CheckSessionValidity());
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        _isSceneLoading = false;
    }

    private IEnumerator CheckSessionValidity()
    {
        while (true)
        {
            // While the login scene is active the loop keeps waiting instead of ending, so checks
            // resume once another scene is active.
            if (_isChecking || _isSceneLoading || SceneManager.GetActiveScene().name == loginSceneName)
            {
                yield return new WaitForSeconds(checkInterval);
                continue;
            }

            // A missing TokenExpiry key reads as 0, which Time.time already meets, so the session
            // is cleared on the first pass.
            if (Time.time >= _tokenExpiry)
            {
                ClearSessionData();
                RedirectToLogin();
                yield break;
            }

            _isChecking = true;
            int retryCount = 0;

            while (retryCount < maxRetries)
            {
                using (UnityWebRequest webRequest = UnityWebRequest.Get(userViewUrl))
                {
                    webRequest.SetRequestHeader("Authorization", "Bearer " + _authToken);
                    yield return webRequest.SendWebRequest();

                    // Only connection failures are retried, 5 s apart; with maxRetries 3, a pass
                    // sends at most three requests and then ends without logging out.
                    if (webRequest.result == UnityWebRequest.Result.ConnectionError)
                    {
                        retryCount++;
                        Debug.LogWarning($"Network error, retrying... ({retryCount}/{maxRetries}): {webRequest.error}");
                        if (retryCount >= maxRetries)
                        {
                            Debug.LogWarning("Max retries reached, keeping session active to avoid premature logout");
                            _isChecking = false;
                            yield return new WaitForSeconds(checkInterval);
                            // retryCount now equals maxRetries, so this continue leaves the retry
                            // loop after waiting one interval, and the outer loop then waits
                            // again.
                            continue;
                        }
                        yield return new WaitForSeconds(5f);
                        continue;
                    }

                    // Any HTTP error status ends the session, not just an authorization failure.
                    if (webRequest.result == UnityWebRequest.Result.ProtocolError)
                    {
                        Debug.LogWarning($"Session invalid: {webRequest.error}");
                        ClearSessionData();
                        RedirectToLogin();
                        yield break;
                    }

                    var response = JsonUtility.FromJson<UserViewResponse>(webRequest.downloadHandler.text);
                    // Comparing with the stored username also rejects a token that belongs to a
                    // different account.
                    if (response == null || response.item == null || response.item.userName != _username)
                    {
                        Debug.LogWarning("Session invalid: User mismatch or no user data");
                        ClearSessionData();
                        RedirectToLogin();
                        yield break;
                    }

                    retryCount = 0;
                    break;
                }
            }

            _isChecking = false;
            yield return new WaitForSeconds(checkInterval);
        }
    }

    private void ClearSessionData()
    {
        PlayerPrefs.DeleteKey("SavedAuthToken");
        PlayerPrefs.DeleteKey("TokenExpiry");
        PlayerPrefs.DeleteKey("LoggedInUsername");
        PlayerPrefs.DeleteKey("PurchasedSubjects");
        // Sets the SessionExpired flag and saves at once, so the removals persist.
        PlayerPrefs.SetInt("SessionExpired", 1);
        PlayerPrefs.Save();
    }

    private void RedirectToLogin()
    {
        // Loading in Single mode replaces the current scene, while this object survives through
        // DontDestroyOnLoad.
        SceneManager.LoadScene(loginSceneName);
    }
}
