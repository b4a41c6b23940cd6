/*
 * The profile button toggles the panel's active state and replays a scale-in tween on its second
 * child each time, including when it hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProfileManage : MonoBehaviour
{
    [SerializeField] private Button profileBtn;
    [SerializeField] private GameObject profilePanel;
    
    // Start is called before the first frame update
    void Start()
    {
        profileBtn.onClick.AddListener(ActiveObject);
    }
    
    void ActiveObject()
    {
        if (profilePanel)
        {
            // toggle inactive/active
            bool isAvailable = profilePanel.gameObject.activeSelf;
            profilePanel?.gameObject.SetActive(!isAvailable);
            // animate panel
            profilePanel.transform.GetChild(1).localScale = Vector3.zero;
            profilePanel.transform.GetChild(1).DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
    }
    
    
    private void OnDestroy()
    {
        // Stops every active tween in the app, not just this panel's.
        DOTween.KillAll();
    }
}
