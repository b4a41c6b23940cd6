/*
 * Loads the scene whose name the caller passes, such as an argument set on a button's OnClick
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.MenuSceneLoad
{
    public class CroButtonClick : MonoBehaviour
    {
        public void CrossButtonClick(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
