using UnityEngine;

/// <summary>
/// A billiard break on a table in the x–z plane around this object: the balls racked in a triangle touching each other, the
/// cue ball shot at the rack's apex. Balls of one mass roll, slowing by rolling friction, bounce off the cushions and
/// collide elastically (two touching balls that close in swap their speeds along the line of centres), so the ordered rack
/// spreads over the table. ResetBoard racks the balls again and shoots the cue ball again.
/// </summary>
public class BilliardController : MonoBehaviour
{
    [SerializeField] private Transform cueBall;
    [SerializeField] private Transform[] balls;
    [SerializeField] private float radius = 0.5f;
    [SerializeField] private Vector2 tableHalfSize = new Vector2(10f, 5f);
    [SerializeField] private float rackDistance = 5f;
    [SerializeField] private float shotSpeed = 12f;
    [SerializeField] private float friction = 1f;

    private Vector2[] place, speed;

    public void ResetBoard()
    {
        int n = balls.Length + 1;
        place = new Vector2[n];
        speed = new Vector2[n];
        place[0] = new Vector2(-rackDistance, 0f);
        speed[0] = new Vector2(shotSpeed, 0f);
        for (int row = 0, i = 1; i < n; row++)
            for (int k = 0; k <= row && i < n; k++, i++)
                place[i] = RackPlace(row, k);
        Show();
    }

    /// <summary>Where the k-th ball of a row of the rack lies: rows √3·r apart, balls 2r apart across.</summary>
    private Vector2 RackPlace(int row, int k) => new Vector2(rackDistance + row * Mathf.Sqrt(3f) * radius, (2f * k - row) * radius);

    private void Start() => ResetBoard();

    private void Update()
    {
        float dt = Time.deltaTime;
        for (int i = 0; i < place.Length; i++)
        {
            float v = speed[i].magnitude;
            speed[i] = v > friction * dt ? speed[i] * (1f - friction * dt / v) : Vector2.zero;
            place[i] += speed[i] * dt;
            Cushion(ref place[i].x, ref speed[i].x, tableHalfSize.x - radius);
            Cushion(ref place[i].y, ref speed[i].y, tableHalfSize.y - radius);
        }
        for (int i = 0; i < place.Length; i++)
            for (int j = i + 1; j < place.Length; j++)
                Collide(i, j);
        Show();
    }

    private static void Cushion(ref float x, ref float v, float limit)
    {
        if (Mathf.Abs(x) <= limit) return;
        x = Mathf.Sign(x) * (2f * limit - Mathf.Abs(x));
        v = -v;
    }

    private void Collide(int i, int j)
    {
        Vector2 d = place[j] - place[i];
        float distance = d.magnitude;
        if (distance >= 2f * radius || distance == 0f) return;
        Vector2 normal = d / distance;
        float closing = Vector2.Dot(speed[i] - speed[j], normal);
        if (closing <= 0f) return;
        speed[i] -= normal * closing;
        speed[j] += normal * closing;
    }

    private void Show()
    {
        cueBall.localPosition = new Vector3(place[0].x, 0f, place[0].y);
        for (int i = 0; i < balls.Length; i++) balls[i].localPosition = new Vector3(place[i + 1].x, 0f, place[i + 1].y);
    }
}
