/*
 * Keeps one persistent DeviceRestriction object across scenes and uses it to register this device
 * with a server after login. RegisterDeviceAsync posts the device identifier as JSON, with the
 * login token as a bearer header. It waits for the request without blocking the main thread. It
 * turns the reply into a success flag and a message, which the login coroutines read.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Script.LoginFolder
{
    public class DeviceRestriction : MonoBehaviour
    {
        [SerializeField] private string DeviceUrl = "https://apiservice.wellalio.example/device-restrictions/register";
        public static DeviceRestriction Instance { get; private set; }

        private void Awake()
        {
            // A second instance, such as one in a scene loaded later, destroys its whole
            // GameObject so Instance keeps pointing at the first.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Ensure it stays as a root object
            transform.SetParent(null);
        }

        [Serializable]
        public class DeviceRegisterRequest
        {
            public string androidId;
            public string windowsId;
        }

        [Serializable]
        public class DeviceRegisterResponse
        {
            public string message;
            public int messageType;
            public int responseCode;
        }

        public async Task<(bool success, string message)> RegisterDeviceAsync(string token)
        {
            // Prepare request body
            var requestData = new DeviceRegisterRequest
            {
                androidId = "",
                windowsId = SystemInfo.deviceUniqueIdentifier
            };

            string json = JsonUtility.ToJson(requestData);

            using var webRequest = new UnityWebRequest(DeviceUrl, "POST");
            webRequest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
            webRequest.downloadHandler = new DownloadHandlerBuffer();

            webRequest.SetRequestHeader("Content-Type", "application/json");
            webRequest.SetRequestHeader("Authorization", "Bearer " + token);

            var operation = webRequest.SendWebRequest();
            // Task.Yield lets the frame go on and resumes polling later, so callers must keep
            // checking IsCompleted, as the login coroutines do.
            while (!operation.isDone)
                await Task.Yield();

            // The body is read whatever the HTTP status, so an error reply with a JSON body is
            // still parsed into a message.
            string responseText = webRequest.downloadHandler.text;
            int responseCode = (int)webRequest.responseCode;

            try
            {
                var response = JsonUtility.FromJson<DeviceRegisterResponse>(responseText);

                if (response == null)
                {
                    Debug.LogError($"Invalid response format. HTTP {responseCode}: {responseText}");
                    return (false, $"Server returned invalid response. (HTTP {responseCode})");
                }

                // Only messageType 1 counts as success: {"message":"ok","messageType":1} returns
                // (true, "ok"), while a reply without messageType reads as 0 and fails.
                if (response.messageType == 1)
                {
                    Debug.Log($" Device verified successfully: {response.message}");
                    return (true, response.message);
                }
                else
                {
                    Debug.LogWarning($" Device verification failed: {response.message}");
                    return (false, response.message);
                }
            }
            catch (Exception ex)
            {
                // Malformed JSON makes JsonUtility throw, and that is returned as a failure tuple
                // instead of faulting the task.
                Debug.LogError($" JSON parse error: {ex.Message}\nRaw: {responseText}");
                return (false, $"Parse error: {ex.Message}");
            }
        }
    }
}
