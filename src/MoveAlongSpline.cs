/*
 * Moves the object along a spline, easing its speed up or down inside triggers tagged LeftPole or
 * RightPole and back to normal on leaving. Each frame it steers toward the spline point at its
 * normalised progress and turns toward the tangent. It then advances progress by a distance-based
 * step and restarts from 0 after reaching 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Splines;

public class MoveAlongSpline : MonoBehaviour
{
    [SerializeField] private SplineContainer m_SplineContainer;

    [SerializeField] private float m_MaxLeftPoleSpeed = 8;

    [SerializeField] private float m_MaxRightPoleSpeed = 2;

    [SerializeField] private float m_MaxNormalSpeed = 4;

    public float m_RotationSpeed = 5f;

    /// <summary>
    /// Starts at 1, not at the normal speed, until a trigger tween changes it.
    /// </summary>
    private float _moveSpeed = 1;

    private float _splineProgress = 0f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("LeftPole"))
        {
            // Each tween runs for one second and writes _moveSpeed on every update.
            DOVirtual.Float(m_MaxNormalSpeed, m_MaxLeftPoleSpeed, 1f, value => { _moveSpeed = value; });
        }

        if (other.CompareTag("RightPole"))
        {
            DOVirtual.Float(m_MaxNormalSpeed, m_MaxRightPoleSpeed, 1f, value => { _moveSpeed = value; });
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("LeftPole"))
        {
            DOVirtual.Float(m_MaxLeftPoleSpeed, m_MaxNormalSpeed, 1f, value => { _moveSpeed = value; });
        }

        if (other.CompareTag("RightPole"))
        {
            DOVirtual.Float(m_MaxRightPoleSpeed, m_MaxNormalSpeed, 1f, value => { _moveSpeed = value; });
        }
    }

    void Update()
    {
        // _splineProgress is a normalised 0-1 spline position, not a length in units.
        Vector3 nextPosition = m_SplineContainer.EvaluatePosition(_splineProgress);
        // MoveTowards caps travel at _moveSpeed × deltaTime, so the object never overshoots the
        // sampled point.
        transform.position = Vector3.MoveTowards(transform.position, nextPosition, _moveSpeed * Time.deltaTime);

        Vector3 direction = m_SplineContainer.EvaluateTangent(_splineProgress);

        if (direction != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direction, transform.up);
            transform.rotation =
                Quaternion.Slerp(transform.rotation, targetRotation, m_RotationSpeed * Time.deltaTime);
        }

        // Progress is checked after it has been sampled, so a value at or past 1 is used for one
        // frame before it resets.
        if (_splineProgress >= 1f)
        {
            _splineProgress = 0f;
            return;
        }

        float splineLength = m_SplineContainer.CalculateLength();

        // Converts distance to normalised progress: speed 4, deltaTime 0.02 and length 40 give
        // 0.08 / 40 = 0.002.
        float step = _moveSpeed * Time.deltaTime / splineLength;

        _splineProgress += step;
    }
}
