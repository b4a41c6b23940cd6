// Stand-in of Unity's UI Toolkit (UnityEngine.UIElements) PanelEventHandler, the uGUI bridge object of a UI Toolkit panel,
// for running this project without Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UIElements
{
    public class PanelEventHandler : UIBehaviour { }
}
