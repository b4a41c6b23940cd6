// Stand-in of Unity's Camera, for running this project without Unity.
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => World.Find<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }
}
