using UnityEngine;

/// <summary>Entropy: its definition (an Inspector text), which the section shows on its definition label.</summary>
public class EntropyController : MonoBehaviour
{
    public string definition;
}
