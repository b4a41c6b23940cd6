/*
 * Scrolls the target renderer's texture horizontally while the component is enabled, wrapping the
 * offset so its size stays below the reset value.
 */
using UnityEngine;

public class MaterialScroller : MonoBehaviour
{
    public Renderer m_TargetRenderer;
    public float m_ScrollSpeed = 0.5f;
    public float m_ResetValue = 1f;

    private Material _material;
    private float _currentOffsetX;
    private bool _isScrolling;

    void Start()
    {
        if (m_TargetRenderer != null)
        {
            // Uses the renderer's own material instance.
            _material = m_TargetRenderer.material;
            _currentOffsetX = _material.mainTextureOffset.x;
        }
    }

    void OnEnable()
    {
        _isScrolling = true;
    }

    void OnDisable()
    {
        _isScrolling = false;
    }

    void Update()
    {
        if (_isScrolling && _material)
        {
            _currentOffsetX += m_ScrollSpeed * Time.deltaTime;

            // For example, with speed 0.5 and reset 1, an offset of 0.99 plus 0.5 × 0.04 gives
            // 1.01, which wraps to 0.01.
            if (Mathf.Abs(_currentOffsetX) >= Mathf.Abs(m_ResetValue))
            {
                _currentOffsetX %= m_ResetValue;
            }

            _material.mainTextureOffset = new Vector2(_currentOffsetX, _material.mainTextureOffset.y);
        }
    }
}
