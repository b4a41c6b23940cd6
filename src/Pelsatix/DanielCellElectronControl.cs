using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Moves an electron of the Daniel cell along its route: the route's children are the waypoints, taken
    /// in order from RouteNumber at speed units per second. The last one leads it back into the
    /// ZnElectrodeIonGen trigger, which sends it round again.
    /// </summary>
    public class DanielCellElectronControl : MonoBehaviour
    {
        public Transform ElectronRoute;
        public int RouteNumber;
        public float speed = 2f;

        void Update()
        {
            if (ElectronRoute == null || RouteNumber >= ElectronRoute.childCount)
                return;

            Vector3 target = ElectronRoute.GetChild(RouteNumber).position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position == target)
                RouteNumber++;
        }
    }
}
