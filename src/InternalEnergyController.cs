using UnityEngine;

/// <summary>Internal energy: its definition (an Inspector text), which the section shows on its definition label.</summary>
public class InternalEnergyController : MonoBehaviour
{
    public string definition;
}
