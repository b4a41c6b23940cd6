/*
 * The yes button opens the configured URL and leaves the panel open; the no button hides the
 * confirmation panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteAccount : MonoBehaviour
{
    [SerializeField] private Button yesBtn;
    [SerializeField] private Button noBtn;
    [SerializeField] private string url;
    [SerializeField] private GameObject deletePanel;

    void Start()
    {
        yesBtn.onClick.AddListener(MoveUrl);
        noBtn.onClick.AddListener(PanelDeActive);
    }
    
    private void MoveUrl()
    {
        Application.OpenURL(url);
    }

    private void PanelDeActive()
    {
       deletePanel?.SetActive(false);
    }
}
