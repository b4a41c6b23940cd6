/*
 * Moves a car along its own forward axis every frame while started is set. Speed is in units per
 * second, and the car reverses when positiveNegativeDirection is -1. Clicking the car arms
 * selectedToRotate and flashes its body; the next click on a Field surface sets a target point,
 * and Update yaws the car toward it while it keeps driving. UpdateDirectionRandomly sets a target
 * without a click. Start, stop and turns are announced through static events shared by all cars,
 * while direction changes and Boundary contacts also go through per-instance events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicsCar : MonoBehaviour
{
    public float speed = 10.0f;
    public float rotationSpeed = 2.0f;
    public int positiveNegativeDirection = 1;
    public bool started;
    Rigidbody rigidbody;
    Vector3 direction;
    /// <summary>
    /// Static, so subscribers hear these from every car instance.
    /// </summary>
    public static System.Action OnCarStarted;
    public static System.Action OnCarStopped;
    public static System.Action<int> OnCarDirectionChanged;
    Vector3 targetPosition;
    bool rotating;

    public bool selectedToRotate;

    public delegate void DirectionChanged();
    public DirectionChanged OnDirectionChange;

    public event System.Action OnTriggerBoundary;

    float time;
    Vector3 initialPosition;

    public Material carBodyMaterial;
    public Color carBodyMaterialOriginalColor, carBodyMaterialNewColor;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        direction = transform.forward;
        initialPosition = transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            if (targetPosition != null)
            {
                if (rotating)
                {
                    Vector3 targetDirection = (targetPosition - transform.position);
                    // Zeroing y limits the turn to yaw, so a target above or below the car cannot
                    // tilt it.
                    targetDirection.y = 0;
                    // The turn ends once the car is within 0.1 units of the target horizontally
                    // (0.01 squared). Until then it keeps steering, so forward motion bends into
                    // an arc.
                    if (targetDirection.sqrMagnitude > 0.01f)
                    {
                        Quaternion lookRotation = Quaternion.LookRotation(targetDirection);
                        // rotationSpeed is in degrees per second: at 2, a 90-degree turn takes 45
                        // seconds.
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
                    }
                    else
                    {
                        rotating = false;
                    }
                }
            }
        }

        if (started)
        {
            if (selectedToRotate && Input.GetMouseButtonDown(0))
            {
                // The Field point clicked next becomes the target, and the selection is then
                // cleared.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit))
                {
                    if (hit.collider.gameObject.CompareTag("Field"))
                    {
                        targetPosition = hit.point;
                        rotating = true;
                        selectedToRotate = false;
                        OnDirectionChange?.Invoke();
                        // Rotators turn as the car does: about up (1) for a right turn, down (4) for a left.
                        OnCarDirectionChanged?.Invoke(Vector3.Cross(transform.forward, targetPosition - transform.position).y < 0f ? 4 : 1);
                    }
                }
            }
            // Translate moves in local space, so the car follows its current facing, including any
            // turn made this frame.
            transform.Translate(speed * Time.deltaTime * Vector3.forward * positiveNegativeDirection);
        }
    }

    private void OnMouseDown()
    {
        selectedToRotate = true;
        StartCoroutine(Glow());
    }

    IEnumerator Glow()
    {
        // Flashes twice, 0.2 s per phase, for 0.8 s in all, and always ends on the original color.
        for (int i = 0; i < 2; i++)
        {
            carBodyMaterial.color = carBodyMaterialNewColor;
            yield return new WaitForSeconds(.2f);
            carBodyMaterial.color = carBodyMaterialOriginalColor;
            yield return new WaitForSeconds(.2f);
        }
    }

    public void StartCar()
    {
        started = true;
        OnCarStarted?.Invoke();
    }

    public void StopCar()
    {
        started = false;
        OnCarStopped?.Invoke();
    }

    internal void SetVelocity(float speedMeterPerSecond)
    {
        // This is the same value Update multiplies into Translate, so it takes effect on the next
        // frame.
        speed = speedMeterPerSecond;
    }

    public float GetVelocity()
    {
        return speed;
    }

    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void UpdateDirectionRandomly()
    {
        // Picks a point 2 to 5 units ahead along both world +x and +z at the car's height, so the
        // target always lies in that quadrant. The turn only happens while started is set.
        targetPosition = new Vector3(
            UnityEngine.Random.Range(transform.position.x + 2, transform.position.x + 5),
            transform.position.y,
            UnityEngine.Random.Range(transform.position.z + 2, transform.position.z + 5));
        rotating = true;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Boundary"))
        {
            OnTriggerBoundary?.Invoke();
        }
    }
}
