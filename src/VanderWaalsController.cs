/*
 * Component with empty Start and Update methods, so it does nothing at runtime.
 */
using UnityEngine;

public class VanderWaalsController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
