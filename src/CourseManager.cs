/*
 * Reads a comma-separated list of purchased subject IDs from PlayerPrefs and wires each subject
 * button. Purchased subjects get the active color and raise OnButtonClick with their scene name.
 * Other subjects get the inactive color and open a purchase panel that scales in. That panel's
 * buttons open the purchase URL or hide it.
 */
using System;
using DG.Tweening;
using ALRIRIO.UI;
using UnityEngine;
using UnityEngine.UI;

public class CourseManager : UIPanelBase
{
    [SerializeField] private  SubjectButton[] subjectButtons;
    public event Action<string> OnButtonClick;

    [SerializeField] private GameObject purchasePanner;
    [SerializeField] private GameObject purchaseGameObject;
    [SerializeField] private Button purchasePannerHideButton;
    [SerializeField] private string purchaseUrlLink = "https://coursehub.example/all-courses/24";
    [SerializeField] private Button purchaseButton;

    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    
    [System.Serializable]
    public struct SubjectButton
    {
        public int subjectId;
        public Button button;
        public string scenesName;
    }

    void Start()
    {
        // An empty string splits into one empty entry that fails TryParse, so no subject counts as
        // purchased; "3,7" marks subjects 3 and 7.
        string purchasedSubjects = PlayerPrefs.GetString("PurchasedSubjects", "");
        string[] purchasedArray =  purchasedSubjects.Split(',');

        for (int i = 0; i < subjectButtons.Length; i++)
        {
            // Buttons left unassigned in the Inspector are skipped.
            if (subjectButtons[i].button)
            {
                Image image = subjectButtons[i].button.GetComponent<Image>();
                bool isPurchased = false;

                foreach (string purchased in purchasedArray)
                {
                    if (int.TryParse(purchased, out int subjectId) )
                    {
                        if (subjectButtons[i].subjectId == subjectId)
                        {
                            isPurchased = true;
                            // A per-iteration copy, so each lambda reads its own entry's
                            // scenesName when it is clicked.
                            int nameIndex = i;
                            subjectButtons[i].button.onClick.RemoveAllListeners();
                            subjectButtons[i].button.onClick.AddListener(() =>
                            {
                                OnButtonClick?.Invoke(subjectButtons[nameIndex].scenesName);
                            });
                            // Stops at the first matching ID, so a repeated ID adds no second
                            // listener.
                            break;
                        }

                        
                    }
                }

                if (isPurchased)
                {
                    image.color = activeColor;
                }
                else
                {
                    image.color = inactiveColor;
                    subjectButtons[i].button.onClick.RemoveAllListeners();
                    subjectButtons[i].button.onClick.AddListener(ShowPanner);
                }
            }
        }
        purchaseButton?.onClick.AddListener(OpenURL);
        purchasePannerHideButton?.onClick.AddListener(HidePurchasePanel);
    }
    
     
    private void ShowPanner()
    {
        if (purchasePanner)
        {
            purchasePanner?.SetActive(true);
            purchaseGameObject.transform.localScale = Vector3.zero;
            purchaseGameObject.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
       
    }

    private void OpenURL()
    {
        Application.OpenURL(purchaseUrlLink);
        HidePurchasePanel();
    }

    private void HidePurchasePanel()
    {
        purchasePanner?.SetActive(false);
    }

    private void OnDestroy()
    {
       // KillAll stops every active tween in the app, not only this panel's.
       DOTween.KillAll();
    }
}
