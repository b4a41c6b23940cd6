/*
 * Both Unity callbacks are empty, so this component does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoSceneLoadUnload : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
