/*
 * Spawns a GasProperties prefab instance while enabled and destroys it when disabled, while pause
 * and resume set the global Time.timeScale. Unity runs OnEnable before Start, so Start can read
 * the component from that instance.
 */
using UnityEngine;

public class BasicPostulatesOfMolecules : MonoBehaviour
{
    public string postulate1;
    public string postulate2;
    public string postulate3;
    public string postulate4;
    public string postulate5;
    public string postulate6;
    public string postulate7;
    public GameObject gasPropertiesPrefab;
    private GasProperties gasProperties;
    private GameObject gasPropertiesGO;
    private void Start()
    {
        gasProperties = gasPropertiesGO.GetComponent<GasProperties>();
    }

    private void OnEnable()
    {
        gasPropertiesGO = Instantiate(gasPropertiesPrefab);
    }

    private void OnDisable()
    {
        // Reset before destroying so that a paused simulation does not leave the whole game frozen
        // after this object is disabled.
        Time.timeScale = 1f;
        Destroy(gasPropertiesGO);
    }

    public void PauseSimulation()
    {
        Time.timeScale = 0f;
    }

    public void ResumeSimulation()
    {
        Time.timeScale = 1f;
    }
}
