using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsatix
{
    /// <summary>
    /// Clearing every filter happens when the user clicks on neither UI nor any collider.
    /// </summary>
    public class ClickEmptySpaceDetector : MonoBehaviour
    {
        private Filter Filter;

        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {
            Filter = GetComponent<Filter>();
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {

                // Clicks that land on UI are ignored so that filter buttons do not reset
                // themselves.
                if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
                    return;

                // Kiểm tra xem điểm click có phải là một đối tượng game object nào không
                RaycastHit hit;
                if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    OnClickEmptySpace();
                }
            }
        }
        public void OnClickEmptySpace()
        {
            Filter.TotalResetFilter();
        }
    }
}
