/*
 * While the component is enabled, scrolls the target renderer's texture horizontally at
 * m_ScrollSpeed, wrapping the offset by m_ResetValue so it stays bounded.
 */
using UnityEngine;

public class MaterialScrollers : MonoBehaviour
{
    public float m_ScrollSpeed = 0.5f;

    public Renderer m_TargetRenderer; 

    public float m_ResetValue = 1f;
    
    private Material _material;        
    
    private float _currentOffsetX;     
    
    private bool _isScrolling;

    void Start()
    {
        
        if (m_TargetRenderer != null)
        {
            // Renderer.material returns an instance for this renderer, so the scrolling affects
            // only this renderer.
            _material = m_TargetRenderer.material;

            _currentOffsetX = _material.mainTextureOffset.x;
        }
        else
        {
            Debug.LogWarning("No Renderer assigned!");
        }
    }

    private void OnEnable()
    {
        _isScrolling = true;
    }

    private void OnDisable()
    {
        _isScrolling = false;
    }

    void Update()
    {
        if (!_isScrolling || _material == null) return;
        
        _currentOffsetX += m_ScrollSpeed * Time.deltaTime;
        
        if (Mathf.Abs(_currentOffsetX) >= Mathf.Abs(m_ResetValue)) {
            // The remainder keeps the overshoot, so 1.03 % 1 gives 0.03 and the scroll continues
            // without a visible jump.
            _currentOffsetX %= m_ResetValue;
        }
        
        _material.mainTextureOffset = new Vector2(_currentOffsetX, _material.mainTextureOffset.y);
    }
}
