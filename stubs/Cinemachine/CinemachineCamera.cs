// Stand-in of Cinemachine's cameras (Unity.Cinemachine), for running this project without it.
// The live camera (highest Priority) gives its pose to Camera.main, as the brain on the Unity camera would;
// its lens gives Camera.main its field of view and orthographic size, and no Follow or LookAt target is tracked.
using System;
using System.Linq;
using StandIn;
using UnityEngine;

namespace Unity.Cinemachine
{
    public static class CinemachineCore
    {
        /// <summary>The pipeline stages a camera's components belong to.</summary>
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    /// <summary>The lens a Cinemachine camera gives the Unity camera.</summary>
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
        public float OrthographicSize;

        internal static LensSettings Default => new LensSettings { FieldOfView = 40f, OrthographicSize = 10f };
    }

    /// <summary>A camera's priority; converts to and from int.</summary>
    [Serializable]
    public struct PrioritySettings
    {
        [SerializeField] int value;

        public static implicit operator int(PrioritySettings p) => p.value;
        public static implicit operator PrioritySettings(int value) => new PrioritySettings { value = value };
    }

    public class CinemachineCamera : MonoBehaviour
    {
        static int activations;

        static CinemachineCamera() => Player.FrameStarting += Drive;

        public LensSettings Lens = LensSettings.Default;
        public PrioritySettings Priority;

        [NonSerialized] int activatedAt;

        /// <summary>The component of the given stage on this camera's GameObject, or null.</summary>
        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage) =>
            GetComponents<CinemachineComponentBase>().FirstOrDefault(c => c.Stage == stage);

        void OnEnable() => activatedAt = ++activations;

        void LateUpdate() => Drive();

        /// <summary>
        /// Puts Camera.main at the pose of the live camera: the active one of highest Priority, the most
        /// recently enabled among equals. Runs after each camera's LateUpdate and at the start of a frame.
        /// </summary>
        static void Drive()
        {
            var live = World.Find<CinemachineCamera>(false).Where(c => c.enabled)
                .OrderByDescending(c => (int)c.Priority).ThenByDescending(c => c.activatedAt).FirstOrDefault();
            var main = Camera.main;
            if (live == null || main == null) return;
            main.transform.position = live.transform.position;
            main.transform.rotation = live.transform.rotation;
            main.fieldOfView = live.Lens.FieldOfView;
            main.orthographicSize = live.Lens.OrthographicSize;
        }
    }

    /// <summary>The older virtual camera; its lens is kept, and it does not drive the Unity camera.</summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = LensSettings.Default;
    }

    /// <summary>A pipeline component of a Cinemachine camera, found through its stage.</summary>
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        internal abstract CinemachineCore.Stage Stage { get; }
    }

    /// <summary>The Body stage that frames the tracking target; its offset is kept, no target is tracked.</summary>
    public class CinemachinePositionComposer : CinemachineComponentBase
    {
        /// <summary>Offset from the target's position, in the target's local space.</summary>
        public Vector3 TargetOffset;
        internal override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;
    }

    /// <summary>The Aim stage that aims at the look-at target; its offset is kept, no target is tracked.</summary>
    public class CinemachineRotationComposer : CinemachineComponentBase
    {
        /// <summary>Offset from the target's position, in the target's local space.</summary>
        public Vector3 TargetOffset;
        internal override CinemachineCore.Stage Stage => CinemachineCore.Stage.Aim;
    }
}
