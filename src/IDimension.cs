/*
 * Contract that maps given head and nadir positions to adjusted positions.
 */
using UnityEngine;

public interface IDimension
{
    Vector3 GetHeadPosition(Vector3 headPosition);

    Vector3 GetNadirPosition(Vector3 nadirPosition);
}
