/*
 * Wires an exit button to quit the application and a menu button to load the configured menu
 * scene. LoadScene is a separate public entry that switches to landscape before loading the named
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Script.MenuSceneLoad
{
    public class SceneManage : MonoBehaviour
    {
        [SerializeField] Button exitButton;
        [SerializeField] Button menuButton;
     
        [SerializeField] private string menuSceneName;

        void Start()
        {
            exitButton.onClick.AddListener(Application.Quit);
            menuButton.onClick.AddListener(() =>
            {
                SceneManager.LoadScene(menuSceneName);
            });
            
        }

        [System.Obsolete("Obsolete")]
        public void LoadScene(string sceneName)
        {
            // Set before loading, so the new scene opens in LandscapeLeft.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            SceneManager.LoadScene(sceneName);
        }
    }
}
