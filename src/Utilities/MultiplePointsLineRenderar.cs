/*
 * Draws a line through a list of transforms, rebuilding the points from their current positions
 * every frame so the line follows them. Other code edits the list through ReplacePoints,
 * AddPoints, RemoverAfter and GetCurrentList, the last returning the live list rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    [RequireComponent(typeof(LineRenderer))]
    public class MultiplePointsLineRenderar : MonoBehaviour
    {
        private LineRenderer lineRenderer;
        [SerializeField] private List<Transform> listOfObjectsToRenderFrom;
        private List<Vector3> positions = new List<Vector3>();

        private void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
            positions.Clear();
        }

        private void Update()
        {
            // With fewer than two transforms nothing is rebuilt, so the line keeps whatever it
            // last drew.
            if (listOfObjectsToRenderFrom.Count < 2) return;
            positions.Clear();
            foreach (var point in listOfObjectsToRenderFrom)
            {
                positions.Add(point.position);
            }

            lineRenderer.positionCount = positions.Count;
            lineRenderer.SetPositions(positions.ToArray());
        }

        public void ReplacePoints(Transform newPoint)
        {
            listOfObjectsToRenderFrom[listOfObjectsToRenderFrom.Count - 1] = newPoint;
        }

        public void AddPoints(Transform newPoint, bool isUniqe = false)
        {
            if (listOfObjectsToRenderFrom.Contains(newPoint) & isUniqe) return;
            listOfObjectsToRenderFrom.Add(newPoint);
        }

        public void RemoverAfter(int removeID)
        {
            for (int i = 0; i < removeID; i++)
            {
                // For removeID above zero, the first pass keeps only the first removeID entries
                // and later passes remove nothing; a removeID above the list count throws.
                listOfObjectsToRenderFrom.RemoveRange(removeID, listOfObjectsToRenderFrom.Count - removeID);
            }
        }

        public List<Transform> GetCurrentList()
        {
            return listOfObjectsToRenderFrom;
        }
    }
}
