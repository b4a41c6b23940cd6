using Script.Helper;
using UnityEngine;

/// <summary>
/// The laws of the simple pendulum: a bob swinging from this object's origin under θ'' = −(g/L)·sin θ − (b/m)·θ', from
/// its starting angle. Its period follows the effective length and gravity (T = 2π√(L/g)); the mass matters only
/// against the drag b. The four laws are Inspector texts.
/// </summary>
public class LawsOfSimplePendulumController : MonoBehaviour
{
    public string firstLaw;
    public string secondLaw;
    public string thirdLaw;
    public string fourthLaw;
    [SerializeField] private Transform bob;
    [SerializeField] private float effectiveLength = 1f;
    [SerializeField] private float drag;
    [SerializeField] private float gravity = 9.8f;
    [SerializeField] private float mass = 1f;
    [SerializeField] private float startAngle = 10f;

    private float angle, speed;

    public void UpdateEffectiveLength(float value) { effectiveLength = value; Place(); }
    public void UpdateDrag(float value) => drag = value;
    public void UpdateGravity(float value) => gravity = value;
    public void UpdateMass(float value) => mass = value;

    private void Start()
    {
        angle = startAngle * Mathf.Deg2Rad;
        Place();
    }

    private void Update()
    {
        Oscillation.Swing(ref angle, ref speed, effectiveLength, gravity, drag / mass, Time.deltaTime);
        Place();
    }

    private void Place() => bob.localPosition = Oscillation.Bob(effectiveLength, angle);
}
