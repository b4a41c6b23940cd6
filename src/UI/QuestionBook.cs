/*
 * Opens a quick MCQ exam page in the browser. Start reads the auth token, subject id and chapter
 * id from UserPreferences once and wires the button. A click builds the page URL from the subject
 * id in the path and the chapter id in the query, appends the token and opens it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

namespace UI
{
    public class QuestionBook : MonoBehaviour
    {
        [SerializeField] private Button questionButton;
        private string _authToken;
        private int _subjectId;
        private int _chapterId;
        private const string BaseURL = "https://learning.example/my-courses/";

        private void Start()
        {
            questionButton.onClick.RemoveAllListeners();
            _authToken = UserPreferences.GetAuthToken();
            questionButton.onClick.AddListener(SetUrl);
            _subjectId = UserPreferences.GetBookId();
            _chapterId = UserPreferences.GetChapterId();
        }

        private void SetUrl()
        {
            string url = $"{BaseURL}{_subjectId}/exams/quick-mcq?chapterId={_chapterId}";

            // The interpolated URL is never empty, so in practice only a missing token leads to the
            // warning branch.
            if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(_authToken))
            {
                var finalUrl = url+"&token="+_authToken;
                // Only the URL without the token is logged.
                print(url);
                Application.OpenURL(finalUrl);
            }
            else
            {
                Debug.LogWarning("URL is empty or null.");
            }
        }
    }
}
