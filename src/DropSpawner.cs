/*
 * Clones Prefab at this object's position, unrotated, immediately and then every three seconds
 * indefinitely.
 */
using UnityEngine;

public class DropSpawner : MonoBehaviour
{
    public GameObject Prefab;

    private void Start()
    {
        StartCoroutine(Spawn());
    }

    private System.Collections.IEnumerator Spawn()
    {
        while (true)
        {
            Instantiate(Prefab, transform.position, Quaternion.identity);
            // Waits after spawning, so the first copy appears on Start.
            yield return new WaitForSeconds(3);
        }
    }
}
