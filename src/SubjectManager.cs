/*
 * Loads the scene named by a CourseManager button click, after switching the screen to portrait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SubjectManager : MonoBehaviour
{
    [SerializeField] private CourseManager subjectController;

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled manager gets no clicks.
        subjectController.OnButtonClick += LoadSceneWithProgress;
    }

    public void OnDisable()
    {
        subjectController.OnButtonClick -= LoadSceneWithProgress;
    }

    void LoadSceneWithProgress(string sceneName)
    {

        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(sceneName);
    }
}
