/*
 * Switches a triple product scene between a 2D orthographic view and a 3D perspective view by
 * toggling paired camera and graph objects, and serves the definition strings and vector
 * materials. OnEnable caches Camera.main and opens in 3D, while Reset returns to 2D.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysCh2TrippleProductController : MonoBehaviour
{
    public Color definitionButtonInactiveColor;
    public Color definitionButtonActiveColor = Color.white;
    public List<string> vectorDefinitions;

    public GameObject camera2D;
    public GameObject camera3D;

    public GameObject graph2D;
    public GameObject graph3D;
    Camera mainCamera;

    public GameObject physicsVectorPrefab;
    public Material physicsVector1Material;
    public Material physicsVector2Material;
    public Material physicsVector3Material;

    private void OnEnable()
    {
        mainCamera = Camera.main;
        Enable3DGraph();
    }


    /// <summary>
    /// The List indexer throws on an index outside vectorDefinitions.
    /// </summary>
    public string GetDefinition(int index) => vectorDefinitions[index];


    public void Enable2DGraph()
    {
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

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        Enable2DGraph();
    }
}
