using UnityEngine;
using UnityEngine.Events;

public class ToggleObjectBasedOnReferences : MonoBehaviour
{
    public GameObject targetObject; // The object to be toggled
    public UnityEvent onEnableEvent;  // Event to be triggered when the object is enabled
    public UnityEvent onDisnableEvent;  // Event to be triggered when the object is disabled

    /// <summary>
    /// The target follows this component's own enabled state; the events fire only when a target is
    /// set.
    /// </summary>
    private void OnEnable()
    {
        if (targetObject != null)
        {
            targetObject.SetActive(true);  // Enable the target object
            onEnableEvent.Invoke();  // Trigger the event for other references
        }
    }

    private void OnDisable()
    {
        if (targetObject != null)
        {
            targetObject.SetActive(false); // Disable the target object
            onDisnableEvent.Invoke();  // Trigger the event for other references
        }
    }
}
