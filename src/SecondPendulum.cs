using Script.Helper;
using UnityEngine;

/// <summary>
/// The seconds pendulum: a pendulum whose period is two seconds, so its length is L = gT²/4π² (about 0.99 m where g is
/// 9.8), swinging as θ = θ0·cos(πt). Its definition is an Inspector text.
/// </summary>
public class SecondPendulum : MonoBehaviour
{
    public string definition;
    [SerializeField] private Transform bob;
    [SerializeField] private float gravity = 9.8f;
    [SerializeField] private float startAngle = 10f;

    private const float Period = 2f;
    private float time;

    private void Start() => Place();

    private void Update()
    {
        time += Time.deltaTime;
        Place();
    }

    private void Place()
    {
        float length = gravity * Period * Period / (4f * Mathf.PI * Mathf.PI);
        bob.localPosition = Oscillation.Bob(length, startAngle * Mathf.Deg2Rad * Mathf.Cos(2f * Mathf.PI * time / Period));
    }
}
