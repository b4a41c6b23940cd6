using UnityEngine;

/// <summary>
/// Placeholder lesson section; it holds no behaviour and does nothing at runtime.
/// </summary>
public class Sec4MechanicalEquivalentofHeatController : MonoBehaviour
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
