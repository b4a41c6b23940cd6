/*
 * Each frame moves the object right at moveSpeed and sets its height to the wave's sine at that x,
 * raised by offsetY.
 */
using UnityEngine;

public class BallFollowWave : MonoBehaviour
{
    public TransverseWaveEdge wave;
    public float offsetY = 0.5f;
    public float moveSpeed = 2f;

    private float xPos;

    void Update()
    {
        xPos += moveSpeed * Time.deltaTime;
        float y = wave.amplitude * Mathf.Sin((xPos + Time.time * wave.speed) * wave.frequency);
        transform.position = new Vector3(xPos, y + offsetY, 0);
    }
}
