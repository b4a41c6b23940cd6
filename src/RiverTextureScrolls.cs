using UnityEngine;

public class RiverTextureScrolls : MonoBehaviour
{
    public float riverSpeed = 1.6f;

    private void Update()
    {
        transform.Translate(Vector2.right * riverSpeed * Time.deltaTime);

        // Wraps only when moving left; with a positive riverSpeed the object moves right and never
        // reaches this check's range.
        if (transform.position.x < -10f)
            transform.position = new Vector2(10f, transform.position.y);
    }
}
