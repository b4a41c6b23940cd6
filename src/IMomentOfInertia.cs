/*
 * Contract to read and set moment of inertia, radius of gyration and m, with a two-float change
 * event.
 */
using UnityEngine;

public interface IMomentOfInertia
{
    float GetMomentOfInertia();
    float GetRadiusOfGyration();

    void SetM(float m);
    event System.Action<float, float> OnRValueChange;

    void SetI(float moi);
    void SetROG(float rog);
}
