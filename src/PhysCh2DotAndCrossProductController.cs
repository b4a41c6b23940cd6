/*
 * Switches a dot/cross product scene between a 2D orthographic view and a 3D perspective view by
 * toggling paired camera and graph objects. It also holds the selected product type and the
 * definition strings the UI shows. OnEnable caches Camera.main and always starts in 2D.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhysCh2DotAndCrossProductController : MonoBehaviour
{
    public Color definitionButtonInactiveColor;
    public Color definitionButtonActiveColor = Color.white;
    public List<string> vectorDefinitions;

    [SerializeField]
    private DotCrossType dotCrossType;
    /// <summary>
    /// Read-only view of the type, which changes only through SetCurrentDotCrossType.
    /// </summary>
    public DotCrossType DotCrossType => dotCrossType;

    public GameObject camera2D;
    public GameObject camera3D;

    public GameObject graph2D;
    public GameObject graph3D;
    Camera mainCamera;

    public GameObject physicsVectorPrefab;

    public Image angleImage;

    private void OnEnable()
    {
        mainCamera = Camera.main;
        Enable2DGraph();
    }


    /// <summary>
    /// The List indexer throws on an index outside vectorDefinitions.
    /// </summary>
    public string GetDefinition(int index) => vectorDefinitions[index];


    public void Enable2DGraph()
    {
        // The main camera's projection is switched along with the camera and graph objects.
        mainCamera.orthographic = true;

        camera3D.SetActive(false);
        camera2D.SetActive(true);

        graph3D.SetActive(false);
        graph2D.SetActive(true);
    }
    public void Enable3DGraph()
    {
        mainCamera.orthographic = false;

        camera2D.SetActive(false);
        camera3D.SetActive(true);

        graph2D.SetActive(false);
        graph3D.SetActive(true);
    }

    public void SetCurrentDotCrossType(DotCrossType dotCross)
    {
        dotCrossType = dotCross;
    }

}
