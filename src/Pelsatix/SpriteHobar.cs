using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// A tile's hover effect: while enabled, the tile grows by hoverScale when the pointer is over its
    /// collider; disabled, it keeps its own size.
    /// </summary>
    public class SpriteHobar : MonoBehaviour
    {
        public float hoverScale = 1.1f;

        Vector3 normalScale;

        void Awake()
        {
            normalScale = transform.localScale;
        }

        void Update()
        {
            Camera cam = Camera.main;
            bool over = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)
                && hit.collider.gameObject == gameObject;
            transform.localScale = over ? normalScale * hoverScale : normalScale;
        }

        void OnDisable()
        {
            transform.localScale = normalScale;
        }
    }
}
