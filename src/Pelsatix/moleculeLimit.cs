using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Caps the ions spawned under this point: Check removes the oldest ones beyond limit.
    /// </summary>
    public class moleculeLimit : MonoBehaviour
    {
        public int limit = 5;

        public void Check()
        {
            // Children are in spawn order; Destroy takes effect at the end of the frame, so the count holds.
            for (int i = 0; i < transform.childCount - limit; i++)
                Destroy(transform.GetChild(i).gameObject);
        }
    }
}
