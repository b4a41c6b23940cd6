using UnityEngine;

/// <summary>A heat engine's efficiency: its definition (an Inspector text), which the section shows on its definition label.</summary>
public class HeatEngineEfficiency : MonoBehaviour
{
    public string definition;
}
