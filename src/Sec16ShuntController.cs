using UnityEngine;

/// <summary>
/// Placeholder lesson section; it holds no behaviour at runtime.
/// </summary>
public class Sec16ShuntController : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
