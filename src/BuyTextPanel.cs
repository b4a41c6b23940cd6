/*
 * Hides the panel at start and again when the exit button is clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyTextPanel : MonoBehaviour
{
    [SerializeField] private Button exitBtn;
    [SerializeField] private GameObject panel;

    void Start()
    {
        // hide panel first
        panel.SetActive(false);
        exitBtn.onClick.AddListener(Exit);
    }
    
    private void ShowPanel()
    {
        panel?.SetActive(true);
        if (panel == null)
        {
            return;
        }

        // GetChild(1) needs at least two children under the panel, otherwise Unity throws.
        panel.transform.GetChild(1).localScale = Vector3.zero;
        panel.transform.GetChild(1).DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    void Exit()
    {
        panel?.SetActive(false);
    }
}
