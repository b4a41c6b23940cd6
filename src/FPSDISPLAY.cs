/*
 * Shows frames per second from an average frame time that moves 10% toward each new unscaled frame
 * time, rounded up.
 */
using UnityEngine;
using TMPro;

public class FPSDISPLAY : MonoBehaviour
{
    public TextMeshProUGUI fpsText;
    private float deltaTime = 0.0f;

    void Update()
    {
        deltaTime += ((Time.unscaledDeltaTime - deltaTime)) * 0.1f; // Smooth out updates
        float fps = 1.0f / deltaTime; // FPS calculation
        fpsText.text = string.Format("FPS: {0}", Mathf.Ceil(fps));
    }
}
