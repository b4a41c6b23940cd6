/*
 * Wires three buttons so each click sets a global display dimension on LineRendererControllerr and
 * refreshes the coordinate text of every active controller in the scene. The same clicks also
 * switch each controller's allowZ flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoordinateDisplayManager : MonoBehaviour
{
    public Button button1D;
    public Button button2D;
    public Button button3D;

    void Start()
    {
        button1D.onClick.AddListener(() => { SetDimension(1); });
        button2D.onClick.AddListener(() => { SetDimension(2); });
        button3D.onClick.AddListener(() => { SetDimension(3); });

        // The 1D and 2D buttons both clear allowZ on every controller, and only the 3D button sets
        // it again, so the Z flag follows the chosen dimension.
        button1D.onClick.AddListener(() => { FreezeZ(); });
        button2D.onClick.AddListener(() => { FreezeZ(); });
        button3D.onClick.AddListener(() => { UnfreezeZ(); });
    }

    private void SetDimension(int dimension)
    {
        LineRendererControllerr.SetGlobalDisplayDimension(dimension);
        // The dimension is set once through the static call, and then each active controller found
        // rebuilds its text using it.
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.UpdateCoordinateText();
        }
    }

    private void FreezeZ()
    {
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.allowZ = false; // Prevent allowZ from being enabled
        }
    }

    private void UnfreezeZ()
    {
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.allowZ = true;
        }
    }
}
