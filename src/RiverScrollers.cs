/*
 * Moves the object along its local x axis at scrollSpeed units per second, and snaps its world x
 * to startPositionX after it passes either bound.
 */
using UnityEngine;

public class RiverScrollers : MonoBehaviour
{

    public float scrollSpeed = 2f;
    public float startPositionX = 20f;
     public float PositiveResetPositionX;  
    public float  negetiveResetPositionX;
    

    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        // Translate defaults to self space, so a rotated object drifts along its own right axis.
        transform.Translate(Vector3.right * scrollSpeed * Time.deltaTime);

        // With a negative scrollSpeed the object moves the other way and reaches the lower bound
        // instead.
        if (transform.position.x >= PositiveResetPositionX)
        {
            transform.position = new Vector3(startPositionX, transform.position.y, transform.position.z);
        }

        if (transform.position.x <= negetiveResetPositionX)
        {
            transform.position = new Vector3(startPositionX, transform.position.y, transform.position.z);
        }



    }
}
