using UnityEngine;

public class RiverTextureScrolls : MonoBehaviour
{
    public float riverSpeed = 1.6f;

    private void Update()
    {
        transform.Translate(Vector2.right * riverSpeed * Time.deltaTime);

        // Wraps at either bound, so the river loops whichever way riverSpeed moves it.
        if (transform.position.x < -10f)
            transform.position = new Vector2(10f, transform.position.y);
        else if (transform.position.x > 10f)
            transform.position = new Vector2(-10f, transform.position.y);
    }
}
