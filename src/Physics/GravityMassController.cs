using UnityEngine;
using TMPro;

namespace Physics
{
    /// <summary>
    /// Displays Newton's force F = G*m1*m2/r^2 for two draggable objects every frame.
    /// </summary>
    public class GravityMassController : MonoBehaviour
    {
        public Transform mObject1;                     // Reference to the first object
        public Transform mObject2; // Reference to the second object
        public LineRenderer mLineRenderer;
        public TextMeshProUGUI mRvalue;
        public TextMeshProUGUI mGravitationalConstant;
        public TMP_InputField mObject1MassInputField; // Assign in the Inspector
        public TMP_InputField mObject2MassInputField; // Assign in the Inspector
        public float mObject1MassValue;
        public float mObject2MassValue;

        private const float G = 6.6743e-11f; // Gravitational constant

        void Start()
        {
            // Add listener to update mass when user changes input
            mObject1MassInputField.onEndEdit.AddListener(s => { mObject1MassValue = float.Parse(s); });

            // float.Parse throws on bad input, and the earlier mass stays in effect.
            mObject2MassInputField.onEndEdit.AddListener(s => { mObject2MassValue = float.Parse(s); });
        }

        void Update()
        {
            // Calculate the distance between the objects
            float distance = CalculateDistance(mObject1.position, mObject2.position);

            // Calculate the gravitational force between the objects
            float forceMagnitude =
                CalculateGravitationalForce(mObject1MassValue * 1000f, mObject2MassValue * 1000f, distance);

            // The distance is displayed in scene units, without conversion.
            mRvalue.text = "r = " + distance.ToString("0.00");
            mGravitationalConstant.text = "Gravitational Force = " + forceMagnitude.ToString();

            mLineRenderer.SetPosition(0, mObject1.localPosition);
            mLineRenderer.SetPosition(1, mObject2.localPosition);
        }

        float CalculateDistance(Vector3 position1, Vector3 position2)
        {
            return Vector3.Distance(position1, position2);
        }

        float CalculateGravitationalForce(float m1, float m2, float r)
        {
            // Coincident objects report zero force instead of infinity.
            if (r == 0)
                return 0f; // Prevent division by zero

            // Example: masses 1 and 1, scaled to 1000 each, at r = 2 give 6.6743e-11*1e6/4 ≈
            // 1.67e-5.
            return G * (m1 * m2 / (r * r));
        }
    }
}
