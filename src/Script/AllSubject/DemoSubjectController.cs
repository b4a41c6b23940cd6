/*
 * Lets the user pick one of three subject buttons and then loads that subject's scene
 * asynchronously behind a loading panel. Each button raises the OnButtonClick event with its
 * configured scene name. While the component is enabled, LoadSceneWithProgress is subscribed to
 * that event; it switches to portrait and starts the LoadSceneAsync coroutine. Enabling the
 * component also records "Demo" and the current scene name in MyBack's static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System;

namespace Script.AllSubject
{
    public class DemoSubjectController : MonoBehaviour
    {
        [SerializeField] private Button biology1StSubjectBtnClick;
        [SerializeField] private Button physic1StSubjectBtnClick;
        [SerializeField] private Button chemistry1StNdSubjectBtnClick;

        [SerializeField] private string bio1StScene;
        [SerializeField] private string physic1StScene;
        [SerializeField] private string chemistry1StScene;

        [Header("Loading UI")]
        [SerializeField] private GameObject loadingUI;
        [SerializeField] private Slider progressBar;
        [SerializeField] private TMP_Text loadingText;

        public event Action<string> OnButtonClick;

        private void Start()
        {
            // The listeners only raise the event, so loading happens only while OnEnable's
            // subscription is in place; OnEnable runs before Start, so it is already there when
            // these are added.
            biology1StSubjectBtnClick.onClick.AddListener(() => OnButtonClick?.Invoke(bio1StScene));
            physic1StSubjectBtnClick.onClick.AddListener(() => OnButtonClick?.Invoke(physic1StScene));
            chemistry1StNdSubjectBtnClick.onClick.AddListener(() => OnButtonClick?.Invoke(chemistry1StScene));

            // The panel starts hidden so it appears only once a load begins.
            if(loadingUI != null){
                loadingUI.SetActive(false);
            }
        }

        public void OnEnable()
        {
            OnButtonClick += LoadSceneWithProgress;
            MyBack.sceneTypeMyBack = "Demo";
            MyBack.demoSceneMyBack = SceneManager.GetActiveScene().name;
        }

         public void OnDisable()
        {
            OnButtonClick -= LoadSceneWithProgress;
        }

        private void LoadSceneWithProgress(string sceneName)
        {
            Screen.orientation = ScreenOrientation.Portrait;

            StartCoroutine(LoadSceneAsync(sceneName));
        }

         private IEnumerator LoadSceneAsync(string sceneName)
        {
            if (loadingUI != null)
            {
                loadingUI.SetActive(true);
                print(loadingUI.activeSelf);
            }
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
            // With activation held back, Unity stops reporting progress at 0.9 until activation is
            // allowed, so the load cannot finish until the branch below sets this flag.
            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                // Rescales the 0 to 0.9 range onto 0 to 1: a raw progress of 0.45 becomes 0.5 and
                // shows " 50%".
                float progress = Mathf.Clamp01(asyncLoad.progress / 0.9f);

                if (progressBar != null)
                {
                    progressBar.value = progress;
                }

                if (loadingText != null)
                {
                    loadingText.text = $" {(progress * 100):0}%";
                }

                // Once loading reaches 0.9, the text shows "100%" and there is a 0.3 second pause
                // before the new scene is allowed to replace the current one.
                if (asyncLoad.progress >= 0.9f)
                {
                    if (loadingText != null)
                    {
                        loadingText.text = "100%";
                    }

                    yield return new WaitForSeconds(0.3f);
                    asyncLoad.allowSceneActivation = true;
                }

                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            if (loadingUI != null)
            {
                loadingUI.SetActive(false);
            }
        }
    }
}
