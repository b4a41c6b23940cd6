/*
 * Moves the object every frame at boatSpeed units per second toward the heading given by aimAngle
 * in degrees.
 */
using UnityEngine;

internal class BoatControllers : MonoBehaviour
{
    //Movement speed
    public float boatSpeed = 4.0f;

    // The target direction angle
    public float aimAngle;

    void Update()
    {
        float shiftAngle = aimAngle * Mathf.Deg2Rad;

        // An aimAngle of 0 gives (0,0,1) and 90 gives (1,0,0); Translate applies the vector in
        // local space.
        Vector3 moveDirection = new Vector3(Mathf.Sin(shiftAngle), 0, Mathf.Cos(shiftAngle));

        transform.Translate(moveDirection * boatSpeed * Time.deltaTime);
    }
}
