using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    /// <summary>
    /// Keeps at most one of gameObjects visible; buttons[i] toggles gameObjects[i].
    /// </summary>
    public class ToggleSystem : MonoBehaviour
    {
        public Button[] buttons;      // Assign buttons in inspector
        public GameObject[] gameObjects; // Assign corresponding GameObjects

        private int _currentActiveIndex = -1; // -1 means none are active initially

        void Start()
        {
            // Ensure all game objects are hidden at start
            foreach (var obj in gameObjects) obj.SetActive(false);

            // Assign button click listeners
            for (int i = 0; i < buttons.Length; i++)
            {
                int index = i; // Capture for closure
                buttons[i].onClick.AddListener(() => HandleToggle(index));
            }
        }

        void HandleToggle(int index)
        {
            // If same object clicked, turn it off
            if (_currentActiveIndex == index)
            {
                gameObjects[index].SetActive(false);
                _currentActiveIndex = -1;
                return;
            }

            // Hide currently active object (if any)
            if (_currentActiveIndex >= 0)
                gameObjects[_currentActiveIndex].SetActive(false);

            // Show new selected object
            gameObjects[index].SetActive(true);
            _currentActiveIndex = index;
        }
    }
}
