/*
 * Single-method contract mapping a float x to a float result.
 */
using UnityEngine;

public interface IWorkByVariableForce
{
    float Function(float x);
}
