using Unity.Cinemachine;
using UnityEngine;
using Utilities;

namespace Host
{
    /// <summary>Scenes for the camera controls whose wiring alone can't place them: the Cinemachine camera that drives the main
    /// camera (with the composer stage the pan and aim controls move), the target a camera orbits or follows (a billboard that
    /// turns with the orbited camera), and the arrow's line and head. CameraOrbitController (its panning enabled),
    /// PhysicsCameraOrbitController and ModelViewerController start from their wiring.</summary>
    public static partial class Scenes
    {
        static partial void AddCameras()
        {
            Add("ArrowIndicator", () =>
            {
                Basics();
                var arrow = new GameObject("ArrowIndicator", typeof(LineRenderer)).AddComponent<ArrowIndicator>();
                arrow.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                arrow.cinemachineCamera = VirtualCamera("CinemachineCamera", new Vector3(0f, 0f, -10f));
                arrow.startPoint = Spot("startPoint", Vector3.zero, arrow.transform);
                arrow.endPoint = Spot("endPoint", new Vector3(2f, 0f, 0f), arrow.transform);
                arrow.arrowHead = Spot("arrowHead", Vector3.zero, arrow.transform);
                arrow.arrowHead.localScale = Vector3.one * 0.5f;
                arrow.arrowHead.gameObject.AddComponent<MeshFilter>();
                arrow.arrowHead.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            });
            Add("CameraOrbitController", () =>
            {
                Basics();
                Wiring.Set(new GameObject("CameraOrbitController").AddComponent<CameraOrbitController>(), "isPanningEnabled", true);
            });
            Add("UpdateCameraController", () =>
            {
                Basics();
                var cam = VirtualCamera("UpdateCameraController", Vector3.zero);
                var orbit = cam.gameObject.AddComponent<UpdateCameraController>();
                orbit.virtualCamera = cam;
                orbit.target = Spot("Target", Vector3.zero);
            });
            Add("CameraOrbitUtilities", () =>
            {
                Basics();
                Camera.main.gameObject.AddComponent<CameraOrbitUtilities>().target = Spot("Target", Vector3.zero);
            });
            Add("BillboardFacing", () =>
            {
                Basics();
                Camera.main.gameObject.AddComponent<CameraOrbitUtilities>().target = new GameObject("BillboardFacing").AddComponent<ALRIRIO.UI.BillboardFacing>().transform;
            });
            Add("CameraFollowTarget", () =>
            {
                Basics();
                var cam = Camera.main;
                cam.transform.position = new Vector3(-10f, 0f, 0f);
                cam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                Spot("Target", Vector3.zero).gameObject.AddComponent<CameraFollowTarget>().referenceCamera = cam;
            });
            Add("PanController", () =>
            {
                Basics();
                VirtualCamera("PanController", new Vector3(0f, 0f, -10f)).gameObject.AddComponent<PanController>().panRange = new Vector2(5f, 3f);
            });
            Add("PaningController", () =>
            {
                Basics();
                var cam = VirtualCamera("PaningController", new Vector3(0f, 0f, -10f));
                cam.gameObject.AddComponent<CinemachinePositionComposer>();
                cam.gameObject.AddComponent<PaningController>().camera = cam;
            });
            Add("RotationController", () =>
            {
                Basics();
                var cam = VirtualCamera("CinemachineCamera", new Vector3(0f, 0f, -10f));
                cam.gameObject.AddComponent<CinemachineRotationComposer>();
                Camera.main.gameObject.AddComponent<RotationController>().camera = cam;
            });
        }

        /// <summary>A Cinemachine camera at the point; being the only one, it is live and drives the main camera.</summary>
        static CinemachineCamera VirtualCamera(string name, Vector3 at)
        {
            var cam = new GameObject(name).AddComponent<CinemachineCamera>();
            cam.transform.position = at;
            return cam;
        }

        /// <summary>An empty object at the world point, under the parent if one is given.</summary>
        static Transform Spot(string name, Vector3 at, Transform parent = null)
        {
            var t = new GameObject(name).transform;
            if (parent != null) t.SetParent(parent, false);
            t.position = at;
            return t;
        }
    }
}
