/*
 * Looks up the UI Toolkit element named MenuBtn in the attached UIDocument; a click switches to
 * portrait and loads the configured menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class PhysicMenuManager : MonoBehaviour
{
    private UIDocument document;
    [SerializeField] private string menuScene;
    private Button _button;

    private void Awake()
    {
        document = GetComponent<UIDocument>();
        // The as-cast gives null if the element is missing or is not a Button.
        _button = document.rootVisualElement.Q("MenuBtn") as Button;
        _button.RegisterCallback<ClickEvent>(OnMenuSceneClick);
    }

    private void OnDisable()
    {
        _button.UnregisterCallback<ClickEvent>(OnMenuSceneClick);
    }

    private void OnMenuSceneClick(ClickEvent evt)
    {
        print("MenuSceneClick Called");
        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(menuScene);
    }
}
