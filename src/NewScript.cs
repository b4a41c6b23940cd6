using UnityEngine;

public class NewScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Raycasts every frame while the left button is held. Only hits on "TAG" objects are
        // considered.
        if (Input.GetMouseButton(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit))
            {
                if (hit.collider.gameObject.CompareTag("TAG"))
                {

                }
            }
        }
    }
}
