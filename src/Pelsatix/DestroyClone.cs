using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Shows the sprite and its first two child sprites while an object named "Compound" is active
    /// in the hierarchy, and hides them otherwise.
    /// </summary>
    public class DestroyClone : MonoBehaviour
    {
        public SpriteRenderer[] SpriteRendererInChildren;
        private SpriteRenderer SpriteRenderer;
        public GameObject Compound;
        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {
            SpriteRenderer = GetComponent<SpriteRenderer>();
            // The result includes this object's own renderer at index 0, so indices 1 and 2 are the
            // first two children; at least three renderers are required.
            SpriteRendererInChildren = GetComponentsInChildren<SpriteRenderer>();

            // Inactive objects are searched too, as GameObject.Find would miss a Compound that
            // starts out inactive.
            Compound = System.Array.Find(FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None),
                t => t.name == "Compound")?.gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            if (Compound.activeInHierarchy)
            {
                Color newColor = SpriteRenderer.color;
                // Full alpha; the RGB values are copied from this renderer, so all three renderers
                // take its colour.
                newColor.a = 1;
                SpriteRendererInChildren[1].color = newColor;
                SpriteRendererInChildren[2].color = newColor;
                SpriteRenderer.color = newColor;
            }
            else
            {
                Color newColor = SpriteRenderer.color;
                newColor.a = 0;
                SpriteRendererInChildren[1].color = newColor;
                SpriteRendererInChildren[2].color = newColor;
                SpriteRenderer.color = newColor;
            }
        }

        public void destroyAllClone()
        {
           
        }
    }
}
