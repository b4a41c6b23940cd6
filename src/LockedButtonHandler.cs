/*
 * Marks a tab as locked: Init paints it in the locked colour but leaves it interactable, and
 * subscribes a click handler that only writes a log message; the handler is unsubscribed on
 * destroy.
 */
using UnityEngine;

public class LockedButtonHandler : MonoBehaviour
{
    private BottomPanelButton _button;

    public void Init(BottomPanelButton button, Color lockedColor)
    {
        _button = button;
        _button.OnButtonClicked += HandleLockedClick;
        _button.SetActiveState(true, lockedColor);
    }

    private void HandleLockedClick(BottomPanelButton btn)
    {
        Debug.Log("Purchase this course");
    }

    private void OnDestroy()
    {
        if (_button != null)
            _button.OnButtonClicked -= HandleLockedClick;
    }
}
