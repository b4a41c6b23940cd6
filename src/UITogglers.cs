/*
 * Component with empty Start and Update methods, so it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITogglers : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
