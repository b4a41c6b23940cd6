/*
 * Hides its menu button when the scene starts; the scene name and the click handler are not wired
 * to anything here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Script.KidneyPoject_Load
{
    public class ResetButtonClick : MonoBehaviour
    {
        [SerializeField] private string menuScene;
        [SerializeField] private Button menuButton;

        private void Start()
        {
            menuButton.gameObject.SetActive(false);
        }

        private void OnMenuSceneClick()
        {
        }
    }
}
