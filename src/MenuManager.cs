using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField] private string menuScene;


    /// <summary>
    /// In Unity, Escape also fires for the Android back button, so back returns to menuScene.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape key pressed"); 
            HandleBackButtonPress(); 
        }
    }

    void HandleBackButtonPress()
    {
        // Set before the load: the scene load destroys this object, and its coroutines with it.
        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(menuScene); 
        StartCoroutine(SetPortraitMode()); 
    }

    private IEnumerator SetPortraitMode()
    {
        yield return null;
        Screen.orientation = ScreenOrientation.Portrait;
    }
}
