/*
 * Opens a panel from a demo button with a pop-in scale animation on its first child, and closes it
 * from an exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Script.MenuSceneLoad
{
    public class BookDemoControll : MonoBehaviour
    {
        [SerializeField] private Button bookDemoBtn;
        [SerializeField] private GameObject panel;
        [SerializeField] private Button exitBtn;
        [SerializeField] private Button[] subjectBtn;
    
        void Start()
        {
            bookDemoBtn.onClick.AddListener(DemoBooksPanel);
            exitBtn.onClick.AddListener(Exit);
        }
    
       
        private void DemoBooksPanel()
        {
            panel?.SetActive(true);

            if (panel == null) return; 

            // Child 0 grows from zero to full size in 0.5 seconds, and OutBack makes it overshoot
            // slightly before it settles.
            panel.transform.GetChild(0).localScale = Vector3.zero; 
            panel.transform.GetChild(0).DOScale(1f, 0.5f).SetEase(Ease.OutBack); 
        }

        private void Exit()
        {
            panel?.SetActive(false);
        }
    }
}
