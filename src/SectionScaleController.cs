/*
 * Hides every listed transform when enabled, then pops each one back to its recorded scale with an
 * OutBack tween, either in sequence or by index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SectionScaleController : MonoBehaviour {
    [SerializeField]
    private float m_Time = 0.6f;

    [SerializeField]
    private List<Transform> m_Transforms;
    public List<Transform> Transforms => m_Transforms;

    private readonly List<Vector3> _initScales = new List<Vector3>();

    [SerializeField]
    private bool m_PopTransformsOnEnable = true;

    private void Awake () {
        foreach (Transform T in m_Transforms) {
            // Scales are captured before OnEnable zeroes them, so _initScales[i] stays paired with
            // m_Transforms[i].
            _initScales.Add(T.localScale);
        }
    }

    private IEnumerator PopInAll () {
        for (int i = 0; i < m_Transforms.Count; i++) {
            m_Transforms[i].DOScale(_initScales[i], m_Time)
            .SetEase(Ease.OutBack);
            // Each tween starts one second after the previous one, regardless of m_Time.
            yield return new WaitForSeconds(1f);
        }
    }

    public void PopTransformByIndex (int index) {
        m_Transforms[index].DOScale(_initScales[index], m_Time)
        .SetEase(Ease.OutBack);
    }

    public void OnEnable () {
        foreach (Transform T in m_Transforms) {
            // Zeroing runs on every enable, so the transforms start hidden even when no automatic
            // pop follows.
            T.localScale = Vector3.zero;
        }
        
        if (m_PopTransformsOnEnable) {
            StartCoroutine(PopInAll());
        }
    }
}
