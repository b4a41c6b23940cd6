/*
 * Animates each visible character of a TextMeshPro text every frame by fading, waving,
 * color-shifting or scaling it, with each character lagging the one before. AnimateText
 * regenerates the mesh with ForceMeshUpdate, edits the vertex positions or colors of each
 * character's quad, then pushes every sub-mesh back to the text. It runs until StopAnimation
 * clears isAnimating; Start and OnEnable both look up the text component if none is set and launch
 * it.
 */
using UnityEngine;
using TMPro;

namespace Utilities
{
    public class TMPTextAnimator : MonoBehaviour
    {
        public enum AnimationType
        {
            Fade,
            Wave,
            ColorShift,
            Scale
        }

        [Header("References")]
        public TMP_Text tmpText;

        [Header("Animation Settings")]
        public AnimationType animationType;

        [Tooltip("Overall animation speed multiplier.")]
        public float speed = 1f;

        [Tooltip("Delay offset between each character.")]
        public float perCharacterDelay = 0.1f;

        [Header("Colors")]
        public Color startColor = Color.white;
        public Color endColor = Color.red;

        [Header("Wave Settings")]
        public float waveAmplitude = 5f;
        public float waveFrequency = 2f;

        [Header("Scale Settings")]
        public Vector3 scaleAmount = Vector3.one * 1.2f;

        private TMP_TextInfo textInfo;
        private bool isAnimating = false;

        void Start()
        {
            if (!tmpText)
                tmpText = GetComponent<TMP_Text>();

            if (tmpText)
            {
                textInfo = tmpText.textInfo;
                StartCoroutine(AnimateText());
            }
        }

        void OnEnable()
        {
            if (!tmpText)
                tmpText = GetComponent<TMP_Text>();

            if (tmpText)
            {
                textInfo = tmpText.textInfo;
                StartCoroutine(AnimateText());
            }
        }


        System.Collections.IEnumerator AnimateText()
        {
            isAnimating = true;
            tmpText.ForceMeshUpdate();
            // The character count is read once, so the loop keeps animating that many characters
            // even if the text changes later; with no characters the routine ends at once.
            int characterCount = tmpText.textInfo.characterCount;

            if (characterCount == 0)
                yield break;

            while (isAnimating)
            {
                // Regenerating the mesh each frame resets vertices and colors to their base
                // values, so the edits below, such as adding the wave offset, do not build up
                // across frames.
                tmpText.ForceMeshUpdate();
                textInfo = tmpText.textInfo;

                for (int i = 0; i < characterCount; i++)
                {
                    if (!textInfo.characterInfo[i].isVisible)
                        continue;

                    int vertexIndex = textInfo.characterInfo[i].vertexIndex;
                    int materialIndex = textInfo.characterInfo[i].materialReferenceIndex;

                    Vector3[] vertices = textInfo.meshInfo[materialIndex].vertices;
                    Color32[] colors = textInfo.meshInfo[materialIndex].colors32;

                    // Time minus the per-character delay: at speed 1 and the default 0.1,
                    // character 3 runs 0.3 s behind character 0, which produces the ripple.
                    float offset = (Time.time * speed) - (i * perCharacterDelay);

                    switch (animationType)
                    {
                        case AnimationType.Fade:
                            // PingPong over 255 makes alpha ramp from 0 to 255 and back, each leg
                            // taking one unit of offset; RGB stays fixed at endColor.
                            byte alpha = (byte)(Mathf.PingPong(offset * 255f, 255f));
                            // Each character is a quad of four vertices starting at vertexIndex,
                            // so all four get the same value.
                            for (int j = 0; j < 4; j++)
                                colors[vertexIndex + j] = new Color32(
                                    (byte)(endColor.r * 255),
                                    (byte)(endColor.g * 255),
                                    (byte)(endColor.b * 255),
                                    alpha
                                );
                            break;

                        case AnimationType.ColorShift:
                            Color lerped = Color.Lerp(startColor, endColor, Mathf.PingPong(offset, 1f));
                            Color32 c32 = new Color32(
                                (byte)(lerped.r * 255),
                                (byte)(lerped.g * 255),
                                (byte)(lerped.b * 255),
                                (byte)(lerped.a * 255)
                            );
                            for (int j = 0; j < 4; j++)
                                colors[vertexIndex + j] = c32;
                            break;

                        case AnimationType.Wave:
                            Vector3 wave = Vector3.up * Mathf.Sin(offset * waveFrequency) * waveAmplitude;
                            for (int j = 0; j < 4; j++)
                                vertices[vertexIndex + j] += wave;
                            break;

                        case AnimationType.Scale:
                            Vector3 center = (vertices[vertexIndex + 0] + vertices[vertexIndex + 2]) / 2;
                            // Only scaleAmount.x is used: with 1.2 the factor swings between 0.8
                            // and 1.2 around the quad's center, found as the midpoint of diagonal
                            // corners 0 and 2.
                            float scale = 1 + Mathf.Sin(offset) * (scaleAmount.x - 1);
                            for (int j = 0; j < 4; j++)
                                vertices[vertexIndex + j] = center + (vertices[vertexIndex + j] - center) * scale;
                            break;
                    }
                }

                // Update mesh
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    // Edited arrays only show once copied back to each material's mesh and handed
                    // to UpdateGeometry.
                    textInfo.meshInfo[i].mesh.vertices = textInfo.meshInfo[i].vertices;
                    textInfo.meshInfo[i].mesh.colors32 = textInfo.meshInfo[i].colors32;
                    tmpText.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }

                yield return null;
            }
        }

        public void StopAnimation() => isAnimating = false;
    }
}
