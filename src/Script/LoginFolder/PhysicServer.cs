/*
 * Runs a login screen that validates the username, sends the credentials as a form-encoded
 * password grant to loginUrl and, once a token comes back, asks DeviceRestriction.Instance to
 * register the device before loading sceneName in portrait. Login is a coroutine: the click
 * handler disables the button and shows the progress circle, and the coroutine restores both when
 * it finishes. A successful login stores the token, its expiry and the username in PlayerPrefs.
 * The remember toggle decides whether the username and encrypted password are kept for Start to
 * prefill next time.
 */
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Script.LoginFolder
{
    public class PhysicServer : Server
    {
        [SerializeField]
        private TMP_InputField username;
        [SerializeField]
        private TMP_InputField password;
        [SerializeField]
        private TextMeshProUGUI errorMessage;
        [SerializeField]
        private GameObject progressCircle;
        [SerializeField] 
        private Button loginButton;
        [SerializeField]
        private Button iconButton;
        [SerializeField]
        private Toggle rememberPasswordToggle;
        [SerializeField, FormerlySerializedAs("url")]
        private string loginUrl;
    
        private string _authToken;
        /// <summary>
        /// Counted in Time.time seconds since the app started, not a calendar time.
        /// </summary>
        private int _tokenExpiry;
        private WWWForm _form;
        /// <summary>
        /// Starts false, so the first click on the eye icon shows the password in plain text.
        /// </summary>
        private bool _isPasswordVisible;

        private const string AuthorizationHeader = "YOUR_BASIC_AUTH_CREDENTIALS";
        private const string ClientId = "YOUR_CLIENT_ID";
        private const string GrantType = "password";

        [SerializeField]
        private string sceneName;
    
        private void Start()
        {
            iconButton.onClick.AddListener(TogglePasswordVisibility);
            rememberPasswordToggle.onValueChanged.AddListener(OnRememberPasswordToggleChanged);
            // Called after the toggle listener is added, so a toggle switched on from saved
            // credentials also turns green.
            LoadCredentials();
        }

        public void OnLoginButtonClicked()
        {
            // An invalid username only sets the message; no request is sent and the button stays
            // usable.
            if (IsUsernameValid(username.text))
            {
                loginButton.interactable = false;
                progressCircle.SetActive(true);
                StartCoroutine(Login());
            }
            else
            {
                errorMessage.text = "Please enter a valid phone number or Gmail address";
            }
        }

        private static bool IsUsernameValid(string input)
        {
            return Regex.IsMatch(input, @"^\d{11}$") ||
                   Regex.IsMatch(input, @"^[a-zA-Z0-9._%+-]+@gmail\.com$");
        }

        private IEnumerator Login()
        {
            Debug.Log("Starting login process...");
            using UnityWebRequest webRequest = new UnityWebRequest(loginUrl, "POST");
            _form = new WWWForm();
            _form.AddField("username", username.text);
            _form.AddField("password", password.text);
            _form.AddField("grant_type", GrantType);
            _form.AddField("client_id", ClientId);

            // The raw form bytes are URL-encoded, which is why the Content-Type header below is
            // set by hand.
            webRequest.uploadHandler = new UploadHandlerRaw(_form.data);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Authorization", "Basic " + AuthorizationHeader);
            webRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

            yield return webRequest.SendWebRequest();

            // HTTP 4xx/5xx and network failures stop here; every other result is treated as a
            // reply to parse.
            if (webRequest.result == UnityWebRequest.Result.ConnectionError || 
                webRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError("Login error: " + webRequest.error);
                errorMessage.text = "Error: " + webRequest.error;
                RaiseError();
            }
            else
            {
                TokenResponse tokenResponse = JsonUtility.FromJson<TokenResponse>(webRequest.downloadHandler.text);
                // No token means no registration call; device stays null and the later check
                // reports invalid credentials.
                var device = tokenResponse?.access_token == null ? null : DeviceRestriction.Instance.RegisterDeviceAsync(tokenResponse.access_token);
                if (device != null)
                    yield return new WaitUntil(() => device.IsCompleted);

                // Registration failure wins over a valid token, and the server's message replaces
                // the error text.
                if (device != null && !device.Result.success)
                {
                    errorMessage.text = device.Result.message;
                    RaiseError();
                }
                else if (tokenResponse != null && tokenResponse.access_token != null)
                {
                    _authToken = tokenResponse.access_token;
                    // Example: Time.time 40.2 and expires_in 1800 give 40 + 1800 = 1840.
                    _tokenExpiry = Mathf.FloorToInt(Time.time) + tokenResponse.expires_in;

                    // Saved on every success; only the username and password depend on the
                    // remember toggle.
                    PlayerPrefs.SetString("SavedAuthToken", _authToken);
                    PlayerPrefs.SetInt("TokenExpiry", _tokenExpiry);
                    PlayerPrefs.SetString("LoggedInUsername", username.text);
                    PlayerPrefs.Save();

                    Debug.Log("Login successful. Expiry: " + _tokenExpiry);
                   
                    if (rememberPasswordToggle.isOn)
                    {
                        SaveCredentials(username.text, password.text);
                    }
                    else
                    {
                        // With the toggle off, credentials saved by an earlier login are deleted.
                        ClearCredentials();
                    }

                    Screen.orientation = ScreenOrientation.Portrait;
                    SceneManager.LoadScene(sceneName);
                }
                else
                {
                    Debug.LogError("Invalid username or password");
                    errorMessage.text = "Invalid username or password";
                    RaiseError();
                }
            }

            // Runs after every outcome, resetting the button and spinner.
            loginButton.interactable = true;
            progressCircle.SetActive(false);
        }

        private void TogglePasswordVisibility()
        {
            _isPasswordVisible = !_isPasswordVisible;
            password.contentType = _isPasswordVisible ? TMP_InputField.ContentType.Standard : TMP_InputField.ContentType.Password;
            password.ForceLabelUpdate();
        }

        private void OnRememberPasswordToggleChanged(bool isOn)
        {
            rememberPasswordToggle.targetGraphic.color = isOn ? Color.green : Color.white;
        }

        /// <summary>
        /// The password is stored only in the form EncryptPassword returns, and Save writes the
        /// keys to disk.
        /// </summary>
        private static void SaveCredentials(string user, string pass)
        {
            PlayerPrefs.SetString("SavedUsername", user);
            PlayerPrefs.SetString("SavedPassword", EncryptPassword(pass));
            PlayerPrefs.Save();
        }

        private void LoadCredentials()
        {
            // Both keys must exist; otherwise the fields and toggle keep their scene values.
            if (PlayerPrefs.HasKey("SavedUsername") && PlayerPrefs.HasKey("SavedPassword"))
            {
                username.text = PlayerPrefs.GetString("SavedUsername");
                password.text = DecryptPassword(PlayerPrefs.GetString("SavedPassword"));
                rememberPasswordToggle.isOn = true;
            }
        }

        private static void ClearCredentials()
        {
            PlayerPrefs.DeleteKey("SavedUsername");
            PlayerPrefs.DeleteKey("SavedPassword");
        }

        /// <summary>
        /// Parsed with JsonUtility, which maps JSON keys to these field names and leaves absent
        /// ones at null or 0.
        /// </summary>
        [System.Serializable]
        public class TokenResponse
        {
            public string access_token;
            public int expires_in;
        }
    }
}
