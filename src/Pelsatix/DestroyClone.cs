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
            // The result includes this object's own renderer at index 0, so index 1 is the first
            // real child; at least two renderers are required.
            SpriteRendererInChildren = GetComponentsInChildren<SpriteRenderer>();

            // GameObject.Find returns only active objects, so this is null if Compound starts out
            // inactive.
            Compound = GameObject.Find("Compound");
        }

        // Update is called once per frame
        void Update()
        {
            if (Compound.activeInHierarchy)
            {
                Color newColor = SpriteRenderer.color;
                // Full alpha; the RGB values are copied from this renderer, so all three renderers
                // take its colour.
                newColor.a = Mathf.Clamp01(1);
                SpriteRendererInChildren[0].color = newColor;
                SpriteRendererInChildren[1].color = newColor;
                SpriteRenderer.color = newColor;
            }
            else
            {
                Color newColor = SpriteRenderer.color;
                newColor.a = Mathf.Clamp01(0);
                SpriteRendererInChildren[0].color = newColor;
                SpriteRendererInChildren[1].color = newColor;
                SpriteRenderer.color = newColor;
            }
        }

        public void destroyAllClone()
        {
           
        }
    }
}
