using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Forces the electron to a 0.6 uniform scale whatever the scale of the prefab or its parent.
    /// </summary>
    public class electronControl : MonoBehaviour
    {
        private Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);

        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {
            transform.localScale = scale;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
