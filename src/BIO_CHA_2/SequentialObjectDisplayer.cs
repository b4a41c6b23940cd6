/*
 * Shows a list of GameObjects one after another. Each change is a cross-fade through CanvasGroup
 * alpha, a scale between startScale and each object's original scale, or both. A single coroutine
 * walks the list: a one-second lead-in on the first pass, then for each non-null object a
 * transition lasting transitionDuration followed by a per-index delay, optionally looping. Every
 * wait advances a shared currentTime, which drives the progress slider against totalDuration, and
 * none of them advance while isPaused is set. OnEnable starts the sequence and OnDisable stops it
 * and resets every object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace BIO_CHA_2
{
    public class SequentialObjectDisplayer : MonoBehaviour
    {
        [Header("Sequence Settings")]
        public GameObject[] objectsToDisplay;
        public float transitionDuration = 0.5f;
        public bool loopSequence = true;

        [Header("Timing Settings")]
        public float defaultDelay = 1f;
        public float[] customDelays;

        [Header("Scaling Settings")]
        public Vector3 startScale = Vector3.zero;

        public enum TransitionType { Fade, Scale, Both }
        public TransitionType transitionType;

        [Header("Auto-Start")]
        public bool autoStart = true;

        [Header("UI Controls")]
        public Slider progressSlider;
        public Button pauseResumeButton;

        /// <summary>
        /// Index of the object now on screen; -1 means none, so the next transition fades or grows
        /// in from nothing.
        /// </summary>
        private int currentIndex = -1;
        private Vector3[] originalScales;
        private Coroutine displayCoroutine;
        /// <summary>
        /// Expected length of one pass in seconds; the slider shows currentTime as a fraction of
        /// it.
        /// </summary>
        private float totalDuration;
        private float currentTime;
        private bool isPaused = false;
        /// <summary>
        /// Adds the one-second lead-in to the pass length and to RunSequence, for the first pass
        /// only.
        /// </summary>
        private bool isFirstSequence = true;

        /// <summary>
        /// Taken from the pause button's first and second children in SetupUI.
        /// </summary>
        private Image resumeImage;
        private Image pauseImage;

        void Start()
        {
            ValidateCustomDelays();
            InitializeObjects();
            SetupUI();
        }

        void OnEnable()
        {
            // On the first enable, OnEnable runs before Start, but the coroutine yields inside the
            // lead-in before it uses originalScales, so Start has filled that array by the time
            // any transition runs.
            if (autoStart) StartSequence();
        }

        void OnDisable()
        {
            // Stop the coroutine
            if (displayCoroutine != null)
            {
                StopCoroutine(displayCoroutine);
                displayCoroutine = null;
            }

            // Reset all object states
            foreach (var obj in objectsToDisplay)
            {
                // Null entries in the list are skipped here and everywhere else in the sequence.
                if (obj == null) continue;

                // Reset visibility
                obj.SetActive(false);

                // Reset alpha
                if (transitionType == TransitionType.Fade || transitionType == TransitionType.Both)
                {
                    CanvasGroup cg = obj.GetComponent<CanvasGroup>();
                    if (cg != null) cg.alpha = 0;
                }

                // Reset scale
                obj.transform.localScale = (transitionType == TransitionType.Scale || transitionType == TransitionType.Both)
                    ? startScale
                    : obj.transform.localScale; // Keep original if not scaling
            }

            // Reset sequence tracking
            currentIndex = -1;
            currentTime = 0f;
            isPaused = false;

            // Reset UI elements
            if (progressSlider != null) progressSlider.value = 0;

            // Reset button visuals
            UpdateButtonVisuals();
        }

        void ValidateCustomDelays()
        {
            // A shorter delay array makes the remaining objects use defaultDelay, and extra
            // entries in a longer one are never read.
            if (customDelays != null && customDelays.Length != objectsToDisplay.Length)
            {
                Debug.LogWarning($"Custom delays array ({customDelays.Length}) doesn't match objects array ({objectsToDisplay.Length}). Using hybrid delays.");
            }
        }

        void InitializeObjects()
        {
            originalScales = new Vector3[objectsToDisplay.Length];
            for (int i = 0; i < objectsToDisplay.Length; i++)
            {
                // A null entry keeps Vector3.zero in originalScales, which is never read because
                // null objects are skipped.
                if (objectsToDisplay[i] == null) continue;

                originalScales[i] = objectsToDisplay[i].transform.localScale;

                if (transitionType == TransitionType.Fade || transitionType == TransitionType.Both)
                {
                    CanvasGroup cg = objectsToDisplay[i].GetComponent<CanvasGroup>() ?? objectsToDisplay[i].AddComponent<CanvasGroup>();
                    cg.alpha = 0;
                }

                // With scaling on, every object starts at startScale (zero by default) so that its
                // transition grows it to its original size.
                objectsToDisplay[i].transform.localScale = (transitionType == TransitionType.Scale || transitionType == TransitionType.Both)
                    ? startScale : originalScales[i];

                objectsToDisplay[i].SetActive(false);
            }
        }

        void SetupUI()
        {
            if (pauseResumeButton != null)
            {
                Transform buttonTransform = pauseResumeButton.transform;
                // Child 0 must be the resume image and child 1 the pause image.
                if (buttonTransform.childCount >= 2)
                {
                    resumeImage = buttonTransform.GetChild(0).GetComponent<Image>();
                    pauseImage = buttonTransform.GetChild(1).GetComponent<Image>();

                    if (resumeImage == null || pauseImage == null)
                    {
                        Debug.LogError("Pause/Resume button children must have Image components!");
                    }
                }
                else
                {
                    Debug.LogError("Pause/Resume button needs 2 child objects for images!");
                }

                pauseResumeButton.onClick.AddListener(TogglePauseResume);
                UpdateButtonVisuals();
            }
        }

        public void StartSequence()
        {
            // Restarting stops any running pass so that two coroutines never drive the same
            // objects.
            if (displayCoroutine != null) StopCoroutine(displayCoroutine);
            currentIndex = -1;
            currentTime = 0f;
            isFirstSequence = true;
            totalDuration = CalculateTotalDuration();
            displayCoroutine = StartCoroutine(RunSequence());
        }

        IEnumerator RunSequence()
        {
            // The lead-in runs only when the coroutine starts; later loops set isFirstSequence to
            // false before repeating.
            if (isFirstSequence)
            {
                yield return HandleInitialDelay();
            }

            do
            {
                for (int i = 0; i < objectsToDisplay.Length; i++)
                {
                    // A pause holds the sequence here before the next transition begins, as well
                    // as inside each timed wait.
                    if (objectsToDisplay[i] == null) continue;
                    while (isPaused) yield return null;

                    // currentIndex still points at the outgoing object, because it is only updated
                    // after the transition finishes.
                    var currentObj = currentIndex >= 0 ? objectsToDisplay[currentIndex] : null;
                    var nextObj = objectsToDisplay[i];

                    yield return HandleObjectTransition(currentObj, nextObj);
                    currentIndex = i;
                    yield return HandlePostTransitionDelay(i);
                }

                if (loopSequence)
                {
                    // The last object is hidden at once, so the next pass's first object
                    // transitions in from nothing.
                    if (currentIndex >= 0) objectsToDisplay[currentIndex].SetActive(false);
                    currentIndex = -1;
                    currentTime = 0f;
                    // Later passes drop the lead-in: with 3 objects, transitionDuration 0.5 and
                    // defaultDelay 1, the first pass lasts 1 + 3 × 1.5 = 5.5 s and later passes
                    // last 4.5 s.
                    totalDuration = CalculateTotalDuration();
                    isFirstSequence = false;
                }
            }
            while (loopSequence);
        }

        IEnumerator HandleInitialDelay()
        {
            float timer = 0f;
            // The lead-in length is fixed at one second, matching the 1f added in
            // CalculateTotalDuration.
            while (timer < 1f)
            {
                if (!isPaused)
                {
                    timer += Time.deltaTime;
                    currentTime += Time.deltaTime;
                    UpdateProgressSlider();
                }
                yield return null;
            }
        }

        IEnumerator HandleObjectTransition(GameObject currentObj, GameObject nextObj)
        {
            // The incoming object is activated first so its fade or growth is visible from the
            // first frame.
            nextObj.SetActive(true);
            float timer = 0f;

            while (timer < transitionDuration)
            {
                if (!isPaused)
                {
                    timer += Time.deltaTime;
                    currentTime += Time.deltaTime;
                    // On the last frame progress can go past 1; Vector3.Lerp clamps it, and
                    // FinalizeTransition then sets alpha to exactly 1.
                    float progress = timer / transitionDuration;

                    ApplyTransitionEffects(currentObj, nextObj, progress);
                    UpdateProgressSlider();
                }
                yield return null;
            }

            FinalizeTransition(nextObj);
            // The outgoing object is deactivated only after it has fully faded or shrunk.
            if (currentObj != null) currentObj.SetActive(false);
        }

        IEnumerator HandlePostTransitionDelay(int index)
        {
            float delay = GetDelayForIndex(index);
            float timer = 0f;

            while (timer < delay)
            {
                if (!isPaused)
                {
                    timer += Time.deltaTime;
                    currentTime += Time.deltaTime;
                    UpdateProgressSlider();
                }
                yield return null;
            }
        }

        void ApplyTransitionEffects(GameObject currentObj, GameObject nextObj, float progress)
        {
            // Fade effects
            if (transitionType == TransitionType.Fade || transitionType == TransitionType.Both)
            {
                // currentObj is null for the first object of each pass, so only the incoming side
                // is animated.
                CanvasGroup currentCg = currentObj?.GetComponent<CanvasGroup>();
                CanvasGroup nextCg = nextObj.GetComponent<CanvasGroup>();

                if (currentCg != null) currentCg.alpha = 1 - progress;
                if (nextCg != null) nextCg.alpha = progress;
            }

            // Scaling effects
            if (transitionType == TransitionType.Scale || transitionType == TransitionType.Both)
            {
                if (currentObj != null)
                {
                    int currentIndex = System.Array.IndexOf(objectsToDisplay, currentObj);
                    // The outgoing object shrinks from its original scale toward startScale while
                    // the incoming one grows the opposite way.
                    currentObj.transform.localScale = Vector3.Lerp(originalScales[currentIndex], startScale, progress);
                }

                int nextIndex = System.Array.IndexOf(objectsToDisplay, nextObj);
                nextObj.transform.localScale = Vector3.Lerp(startScale, originalScales[nextIndex], progress);
            }
        }

        void FinalizeTransition(GameObject obj)
        {
            if (transitionType == TransitionType.Fade || transitionType == TransitionType.Both)
            {
                CanvasGroup cg = obj.GetComponent<CanvasGroup>();
                if (cg != null) cg.alpha = 1;
            }
        }

        float GetDelayForIndex(int index)
        {
            // Negative custom delays become 0; with customDelays {2, -1}, three objects and
            // defaultDelay 1, the delays are 2, 0 and 1.
            return customDelays != null && index < customDelays.Length
                ? Mathf.Max(0, customDelays[index])
                : defaultDelay;
        }

        float CalculateTotalDuration()
        {
            float total = isFirstSequence ? 1f : 0f;
            for (int i = 0; i < objectsToDisplay.Length; i++)
            {
                if (objectsToDisplay[i] == null) continue;
                // Null objects add nothing, so the total matches what RunSequence actually waits
                // for.
                total += transitionDuration + GetDelayForIndex(i);
            }
            return total;
        }

        public void TogglePauseResume()
        {
            isPaused = !isPaused;
            // If no coroutine is held, as after OnDisable, resuming starts RunSequence again with
            // the current tracking values and the existing totalDuration.
            if (!isPaused && displayCoroutine == null)
            {
                displayCoroutine = StartCoroutine(RunSequence());
            }
            UpdateButtonVisuals();
        }

        void UpdateButtonVisuals()
        {
            if (resumeImage != null && pauseImage != null)
            {
                // The resume image shows while paused and the pause image shows while running.
                resumeImage.gameObject.SetActive(isPaused);
                pauseImage.gameObject.SetActive(!isPaused);
            }
        }

        void UpdateProgressSlider()
        {
            // For example, 2.75 s into a 5.5 s pass the slider shows 0.5; setting it without
            // notifying leaves any listeners on the slider untouched.
            progressSlider?.SetValueWithoutNotify(currentTime / totalDuration);
        }
    }
}
