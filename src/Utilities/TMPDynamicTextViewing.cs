/*
 * Reveals a TextMeshPro label's text letter by letter, word by word or all at once, optionally
 * repeating. OnEnable captures whatever text the label holds as the full text and restarts
 * StartTyping, which clears the label and hands each pass to the routine for the chosen mode.
 */
using UnityEngine;
using TMPro;
using System.Collections;

namespace Utilities
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TMPDynamicTextViewing : MonoBehaviour
    {
        public enum TypingMode
        {
            LetterByLetter,
            WordByWord,
            Instant
        }

        [Header("Typing Settings")]
        public TypingMode typingMode = TypingMode.LetterByLetter;
        public float typingSpeed = 0.05f; // time per letter or word
        public bool loop = false;

        private TextMeshProUGUI tmpText;
        private string fullText;
        private Coroutine typingCoroutine;

        void OnEnable()
        {
            tmpText = GetComponent<TextMeshProUGUI>();
            fullText = tmpText.text;

            // Any earlier typing routine is stopped before a new one starts, so only one writes to
            // the label.
            if (typingCoroutine != null)
                StopCoroutine(typingCoroutine);

            typingCoroutine = StartCoroutine(StartTyping());
        }

        void OnDisable()
        {
            // Disabling stops the reveal, so the full text is put back for the next enable to capture.
            tmpText.text = fullText;
        }

        IEnumerator StartTyping()
        {
            tmpText.text = "";

            do
            {
                switch (typingMode)
                {
                    case TypingMode.LetterByLetter:
                        yield return StartCoroutine(TypeLetterByLetter());
                        break;
                    case TypingMode.WordByWord:
                        yield return StartCoroutine(TypeWordByWord());
                        break;
                    case TypingMode.Instant:
                        tmpText.text = fullText;
                        break;
                }

                // In loop mode each pass ends with a one-second pause and a cleared label before
                // typing starts again.
                if (loop)
                {
                    yield return new WaitForSeconds(1f); // pause before repeat
                    tmpText.text = "";
                }

            } while (loop);
        }

        IEnumerator TypeLetterByLetter()
        {
            for (int i = 0; i < fullText.Length; i++)
            {
                // Each step shows one more character: "Hi there" takes 8 steps, about 0.4 s at the
                // default 0.05 s.
                tmpText.text = fullText.Substring(0, i + 1);
                yield return new WaitForSeconds(typingSpeed);
            }
        }

        IEnumerator TypeWordByWord()
        {
            // Splitting on single spaces keeps runs of spaces: "a  b" splits into a, empty and b,
            // and rejoining with one space between each part rebuilds "a  b".
            string[] words = fullText.Split(' ');
            tmpText.text = "";

            for (int i = 0; i < words.Length; i++)
            {
                if (i > 0) tmpText.text += " ";
                tmpText.text += words[i];
                yield return new WaitForSeconds(typingSpeed);
            }
        }
    }
}
