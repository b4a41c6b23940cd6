using UnityEngine;

/// <summary>
/// Periodicity: the definitions of periodic motion and of its spatial and temporal kinds (Inspector texts), and the
/// section's two views, one of a pattern repeating in space and one of a motion repeating in time.
/// </summary>
public class PeriodicityController : MonoBehaviour
{
    public string definition;
    public string spatialPeriodicityDefinition;
    public string temporalPeriodicityDefinition;
    [SerializeField] private GameObject spatialContents;
    [SerializeField] private GameObject temporalContents;

    /// <summary>Shows the spatial view and hides the temporal one.</summary>
    public void ShowSpatialContents() => Show(spatial: true);

    /// <summary>Shows the temporal view and hides the spatial one.</summary>
    public void ShowTemporalContents() => Show(spatial: false);

    private void Show(bool spatial)
    {
        spatialContents.SetActive(spatial);
        temporalContents.SetActive(!spatial);
    }
}
