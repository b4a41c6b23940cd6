/*
 * Panel whose opinion button, when assigned, opens the configured URL through Application.OpenURL.
 */
using ALRIRIO.UI;
using UnityEngine;
using UnityEngine.UI;

public class MenuBarSectionController : UIPanelBase
{
    [SerializeField] protected Button opnionBtn;
    
    [SerializeField]private string URL;
    private void Start()
    {
        opnionBtn?.onClick.AddListener(OpinionUrl);
    }

    void OpinionUrl()
    {
        Application.OpenURL(URL);
    }
    
}
