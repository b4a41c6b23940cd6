using UnityEngine;

namespace LanleVo
{
    /// <summary>
    /// Holds at most one dragged object, snapping it to this container's position.
    /// </summary>
    public class Container : MonoBehaviour
    {
        public Transform CurrentObject { get; private set; }

        public void AddObject(Transform newObject)
        {
            // Check if there is already an object in the container
            if (CurrentObject != null && CurrentObject != newObject)
            {
                // Send the current object back before adding the new one
                CurrentObject.GetComponent<DraggableObject>().ResetPosition();
            }

            // A container it was taken out of no longer holds it
            foreach (Container other in FindObjectsOfType<Container>())
                if (other.CurrentObject == newObject) other.CurrentObject = null;

            // Update the CurrentObject and move it into the container
            CurrentObject = newObject;
            newObject.position = transform.position;
            // Both old and new objects must carry a DraggableObject component.
            newObject.GetComponent<DraggableObject>().PlayAnimation();
        }

        public bool IsOccupied()
        {
            return CurrentObject != null;
        }
    }
}
