/*
 * Holds two static strings that any code can read or set without an instance.
 */
using UnityEngine;

public class MyBack : MonoBehaviour
{
    public static string demoSceneMyBack;
    public static string sceneTypeMyBack;
}
