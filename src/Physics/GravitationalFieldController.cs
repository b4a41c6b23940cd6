using TMPro;
using UnityEngine;

namespace Physics
{
    /// <summary>
    /// Shows separation and logs the field strength each body produces at the other's position, g =
    /// G*M/r^2.
    /// </summary>
    public class GravitationalFieldController : MonoBehaviour
    {
        public Transform mBigObject;
        public Transform mSmallObject;
        public TMP_InputField mBigObjectMassInputField;
        public TMP_InputField mSmallObjectMassInputField;
        public LineRenderer mLineRenderer;
        public TextMeshProUGUI mRValueText;

        /// <summary>
        /// Masses are scaled by 5e6 below so that the field is not vanishingly small at scene
        /// distances.
        /// </summary>
        private const float gravitationalConstant =  6.674e-11f;
        private float _bigObjectMass;
        private float _smallObjectMass;

        void Start()
        {
            // Add listener for Big Object mass input
            mBigObjectMassInputField.onEndEdit.AddListener(s => { _bigObjectMass = float.Parse(s); });

            // Add listener for Small Object mass input
            mSmallObjectMassInputField.onEndEdit.AddListener(s => { _smallObjectMass = float.Parse(s); });
        }

        void Update()
        {
            CalculateGravitationalField();

            // Local positions assume both objects share the line's parent space.
            mLineRenderer.SetPosition(0, mBigObject.localPosition);
            mLineRenderer.SetPosition(1, mSmallObject.localPosition);
        }

        void CalculateGravitationalField()
        {
            // Calculate the distance between the objects
            Vector3 direction = mSmallObject.position - mBigObject.position;
            // Shown before the zero check, so r = 0 is still displayed.
            mRValueText.text = "r = " + Vector3.Distance(mBigObject.position, mSmallObject.position).ToString();
            float distance = direction.magnitude;

            // Ensure no division by zero
            if (distance == 0)
                return;

            // Gravitational field strength at Small Object due to Big Object
            float fieldStrengthAtSmall = (gravitationalConstant * (_bigObjectMass * 5e+6f)) / (distance * distance);

            // Gravitational field strength at Big Object due to Small Object
            float fieldStrengthAtBig = (gravitationalConstant * (_smallObjectMass * 5e+6f)) / (distance * distance);

            // Log the results
            Debug.Log("Gravitational Field at Object 2 due to Object 1: " + fieldStrengthAtSmall);
            Debug.Log("Gravitational Field at Object 1 due to Object 2: " + fieldStrengthAtBig);
        }
    }
}
