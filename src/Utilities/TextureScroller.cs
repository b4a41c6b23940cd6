/*
 * Scrolls a texture offset over time on this renderer, either on a copy of an overlay material
 * added as an extra material slot or, with no overlay, on the renderer's first material.
 * InitializeMaterials chooses and prepares that material and is run again by SetMaterial, first
 * dropping an overlay slot it added before. Update advances the offset, wraps it into the 0 to 1
 * range and, while tiling is switched on, applies the stored tiling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    [RequireComponent(typeof(Renderer))]
    public class TextureScroller : MonoBehaviour
    {
        [Header("Scroll Settings")]
        public float scrollSpeedX = 0.5f;
        public float scrollSpeedY = 0f;

        [Header("Overlay Material")]
        public Material overlayMaterial;

        private Renderer rend;
        /// <summary>
        /// The material whose offset Update writes: the added overlay copy, or the first slot when
        /// no overlay is set.
        /// </summary>
        private Material scrollingInstance;
        private Vector2 currentOffset = Vector2.zero;
        [SerializeField] private Vector2 currentTiling;

        public bool isTitlingAvailable;

        void Start()
        {
            InitializeMaterials();
        }

        void InitializeMaterials()
        {
            rend = GetComponent<Renderer>();

            // Get existing materials
            Material[] currentMaterials = rend.materials;

            // Remove old scrolling instance (if any)
            if (scrollingInstance != null && scrollingInstance != currentMaterials[0])
            {
                // Remove old scrolling instance (if any)
                List<Material> tempList = new List<Material>(currentMaterials);
                // An earlier overlay was appended as the last slot; without one the first base
                // material was scrolled itself, and no slot is removed.
                tempList.RemoveAt(tempList.Count - 1);
                currentMaterials = tempList.ToArray();
                rend.materials = currentMaterials;
            }

            // Add overlay instance
            if (overlayMaterial != null)
            {
                // A new copy, so scrolling does not change the overlay asset itself.
                scrollingInstance = new Material(overlayMaterial);
                Material[] newMaterials = new Material[currentMaterials.Length + 1];
                for (int i = 0; i < currentMaterials.Length; i++)
                {
                    newMaterials[i] = currentMaterials[i];
                }
                // The overlay copy always takes the last slot, which the removal step above relies
                // on.
                newMaterials[newMaterials.Length - 1] = scrollingInstance;
                rend.materials = newMaterials;
            }
            else
            {
                scrollingInstance = currentMaterials[0];
            }
            // Initialize offset from material
            currentOffset = scrollingInstance.mainTextureOffset;
        }

        void Update()
        {
            // Calculate new offset
            currentOffset.x += scrollSpeedX * Time.deltaTime;
            // Example: a speed of 0.5 adds about 0.0083 per frame at 60 frames per second, one
            // full wrap every 2 seconds.
            currentOffset.y += scrollSpeedY * Time.deltaTime;

            // Keep offset in 0-1 range
            currentOffset.x = Mathf.Repeat(currentOffset.x, 1f);
            // Repeat wraps both ways: 1.02 becomes 0.02 and -0.1 becomes 0.9.
            currentOffset.y = Mathf.Repeat(currentOffset.y, 1f);

            // Apply to material
            scrollingInstance.mainTextureOffset = currentOffset;
            if (isTitlingAvailable)
            {
                // Set on every frame while the flag is on, so tiling changes show up straight
                // away.
                scrollingInstance.mainTextureScale = currentTiling;
            }
        }

        public void SetMaterial(Material currentScrollMaterial)
        {
            overlayMaterial = currentScrollMaterial;
            InitializeMaterials();
        }

        public void SetTilingValue(float resistivity)
        {
            // Vertical tiling is twice the horizontal: 3 gives (3,6).
            currentTiling = new Vector2(resistivity,resistivity*2);
        }
        
        public void IsTiling()
        {
            // Flips the flag on each call.
            isTitlingAvailable = !isTitlingAvailable;
        }
       
    }
}
