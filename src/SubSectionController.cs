using UnityEngine;
using UI;

public abstract class SubSectionController : MonoBehaviour
{
    [SerializeField]
    private Submenu m_Submenu;
    public Submenu SubMenu => m_Submenu;

    protected virtual void Awake () {
        
    }

    protected abstract void OnSubmenuButtonClicked (int index);

    /// <summary>
    /// Shows the assigned Submenu each time this object is enabled.
    /// </summary>
    private void OnEnable () {
        m_Submenu.Show();
    }
    
    private void Start()
    {
        // The handler stays subscribed through disables and is removed only on destroy.
        Submenu.OnSubmenuButtonClicked += OnSubmenuButtonClicked;
    }

    private void OnDestroy()
    {
        Submenu.OnSubmenuButtonClicked -= OnSubmenuButtonClicked;
    }
}
