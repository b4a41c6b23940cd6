// Stand-in of Unity's Splines package's SplineAnimate, for running this project without it.

namespace UnityEngine.Splines
{
    /// <summary>
    /// Moves its own GameObject along the container's spline, once every Duration seconds, looping, and turns
    /// it to face along the spline. Plays from Awake unless its play-on-awake flag is off.
    /// </summary>
    public class SplineAnimate : MonoBehaviour
    {
        [SerializeField] SplineContainer m_Target;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_Duration = 1f;
        [SerializeField] float m_StartOffset;
        float elapsed;
        bool playing;

        /// <summary>The container whose spline is followed.</summary>
        public SplineContainer Container { get => m_Target; set => m_Target = value; }

        /// <summary>Seconds for one run along the whole spline.</summary>
        public float Duration { get => m_Duration; set => m_Duration = Mathf.Max(0f, value); }

        /// <summary>Where along the spline (0..1) the run starts.</summary>
        public float StartOffset { get => m_StartOffset; set => m_StartOffset = Mathf.Clamp01(value); }

        /// <summary>Seconds played since the start; setting it moves the object to that point at once.</summary>
        public float ElapsedTime
        {
            get => elapsed;
            set { elapsed = value; Place(); }
        }

        public void Play() => playing = true;

        void Awake()
        {
            if (m_PlayOnAwake) Play();
        }

        void Update()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            Place();
        }

        void Place()
        {
            if (m_Target == null) return;
            float t = (m_Duration > 0f ? elapsed / m_Duration : 0f) + m_StartOffset;
            t = Mathf.Repeat(t, 1f);
            transform.position = m_Target.EvaluatePosition(t);
            Vector3 forward = m_Target.EvaluateTangent(t);
            if (forward != Vector3.zero) transform.rotation = Quaternion.LookRotation(forward, m_Target.transform.up);
        }
    }
}
