/*
 * Base for sub-section controllers. Subclasses supply a data setup, which runs in Awake, and a
 * handler for submenu clicks, which is subscribed to the SubMenuToggleControll event in Start and
 * removed on destroy. The submenu is shown every time this component is enabled.
 */
using UI;
using UnityEngine;

public abstract class ToggleSubsectionController : MonoBehaviour
{
    [SerializeField] private SubMenuToggleControll m_Submenu;

    public SubMenuToggleControll SubMenuToggleControll => m_Submenu;
    protected abstract void InitSubSectionData();
    protected abstract void OnSubmenuButtonClicked(int index);
    protected abstract void EnableNewSubSection();
    protected abstract void DisableCurrentSubSection();

    protected virtual void Awake()
    {
        InitSubSectionData();
    }

    private void OnEnable()
    {
        m_Submenu.Show();
    }

    private void Start()
    {
        SubMenuToggleControll.OnSubmenuButtonClicked += OnSubmenuButtonClicked;
    }

    private void OnDestroy()
    {
        SubMenuToggleControll.OnSubmenuButtonClicked -= OnSubmenuButtonClicked;
    }
}
