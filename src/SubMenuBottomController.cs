/*
 * Swaps between a sub-menu icon and the open sub-menu. Clicking the icon button shows the menu and
 * hides the icon. Any left click outside UI while the menu is open closes it and brings the icon
 * back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;
using Button = UnityEngine.UI.Button;

public class SubMenuBottomController : MonoBehaviour
{
    public GameObject subMenuIcon;
    public GameObject subMenu;
    [SerializeField] private Button subMenuIconButton;

    private void Start()
    {
       
        subMenuIconButton.onClick.AddListener(OnSubMenuIconClicked);
    }

    private void Update()
    {
        if (!Input.GetMouseButtonDown(0) || !subMenu.activeSelf) return;
        if (IsPointerOverUIElement()) return;
        subMenu.SetActive(false);
        subMenuIcon.SetActive(true);
    }

   
    

    private void OnSubMenuIconClicked()
    {
        if (subMenu == null) return;
        subMenu.SetActive(true);
        subMenuIcon.SetActive(false);
    }
    private bool IsPointerOverUIElement()
    {
        // A selected object that carries a UI Toolkit PanelEventHandler counts as not over UI, so
        // such a click still closes the menu.
        if (EventSystem.current.currentSelectedGameObject != null &&
            EventSystem.current.currentSelectedGameObject.TryGetComponent(out PanelEventHandler panelEventHandler))
        { 
            return false;
        }
  
        return EventSystem.current && EventSystem.current.IsPointerOverGameObject();
    }
}
