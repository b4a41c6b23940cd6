/*
 * Controls a profile panel: it shows the stored username, and its buttons either hide the panel or
 * swap it for a delete panel whose second child pops in with a DOTween scale animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Script.MenuSceneLoad
{
    public class ProfilePanelController : MonoBehaviour
    {
        [SerializeField] private Button deleteBtn;
        [SerializeField] private Button panelDeActiveBtn;
        [SerializeField] private TextMeshProUGUI usernameTxt;
    
        [SerializeField] private GameObject deletePanel;
        [SerializeField] private GameObject profilePanel;
    
        private void Start()
        {
            deleteBtn.onClick.AddListener(DeletePanel);
            panelDeActiveBtn.onClick.AddListener(PanelDeActive);

            // This key is written by login only when remembering is on; PlayerPrefs returns an
            // empty string when it is absent.
            usernameTxt.text = PlayerPrefs.GetString("SavedUsername");
        }

        private void DeletePanel()
        {
            deletePanel?.SetActive(true);

            if (deletePanel != null)
            {
                // Child index 1 must exist; resetting it to zero scale lets DOScale grow it to
                // full size over 0.5 s with an OutBack overshoot.
                deletePanel.transform.GetChild(1).localScale = Vector3.zero;
                deletePanel.transform.GetChild(1).DOScale(1f, 0.5f).SetEase(Ease.OutBack);
            }
        
            profilePanel.SetActive(false);
        }

        private void PanelDeActive()
        {
            profilePanel?.SetActive(false);
        }
    }
}
