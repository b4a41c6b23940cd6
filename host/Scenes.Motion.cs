/*
 * Registers scene builders for the rotation, drag and spline scripts, plus shared helpers. Solid
 * makes an object with a unit box collider, and Pole makes a tagged trigger box. Track lays a
 * spline through given points, and Rider puts a SplineAnimate on a straight 10-unit track. Most
 * scenes place one Solid in front of the camera and attach the script. The spline scenes build a
 * Track first and hand it to the mover or animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>Scenes for the rotate, drag and spline lessons: the sliders, the colliders in front of the camera, the wall,
    /// the tagged poles and the tracks their scripts need.</summary>
    public static partial class Scenes
    {
        static partial void AddMotion()
        {
            Add("ObjectRotationWithSlider", () =>
            {
                var canvas = Basics();
                var rotator = new GameObject("ObjectRotationWithSlider").AddComponent<ObjectRotationWithSlider>();
                // A maxValue of 360, with the slider's default minimum of 0, lets each slider
                // cover a full turn in degrees.
                Part<Slider>(rotator, "xRotationSlider", canvas).maxValue = 360f;
                Part<Slider>(rotator, "yRotationSlider", canvas).maxValue = 360f;
            });
            Add("RotateOnDrags", () =>
            {
                Basics();
                var model = Solid("Model", new Vector3(0f, 0f, 5f));
                // The model 5 units ahead is the single entry in the target list.
                new GameObject("RotateOnDrags").AddComponent<RotateOnDrags>().m_TargetObjects = new List<GameObject> { model };
            });
            Add("TransformController", () =>
            {
                Basics();
                var model = Solid("TransformController", new Vector3(0f, 0f, 5f));
                // The interaction collider is the unit box on the controller's own object.
                model.AddComponent<TransformController>().interactionCollider = model.GetComponent<Collider>();
            });
            Add("PullControl", () =>
            {
                Basics();
                Solid("PullControl", new Vector3(0f, 0f, 10f)).AddComponent<PullControl>();
            });
            Add("ObjectDragController", () =>
            {
                Basics();
                Solid("ObjectDragController", new Vector3(0f, 0f, 10f)).AddComponent<ObjectDragController>().mainCamera = Camera.main;
                // The wall is another unit box 3 units to the right at the same depth, leaving 2
                // units between the boxes' faces.
                Solid("Wall", new Vector3(3f, 0f, 10f));
            });
            Add("MoveAlongSpline", () =>
            {
                Basics();
                // Ten knots are laid in order. Closed joins the last, (0, 0, 0), back to the
                // first, (10, 0, 0).
                var track = Track(new Vector3(10, 0, 0), new Vector3(20, 0, 0), new Vector3(30, 0, 0), new Vector3(40, 0, 10), new Vector3(30, 0, 20),
                    new Vector3(20, 0, 20), new Vector3(10, 0, 20), new Vector3(0, 0, 20), new Vector3(-10, 0, 10), new Vector3(0, 0, 0));
                track.Spline.Closed = true;
                // The pole centres (20, 0, 0) and (20, 0, 20) are knots of the track. Each trigger
                // is 16 long in x, spanning x 12 to 28, so the track runs through both.
                Pole("LeftPole", new Vector3(20f, 0f, 0f));
                Pole("RightPole", new Vector3(20f, 0f, 20f));
                var mover = Solid("MoveAlongSpline", new Vector3(10f, 0f, 0f));
                // The mover starts on the first knot. Being kinematic, its Rigidbody ignores
                // gravity and forces but still gives the trigger contacts a body.
                mover.AddComponent<Rigidbody>().isKinematic = true;
                Wiring.Set(mover.AddComponent<MoveAlongSpline>(), "m_SplineContainer", track);
            });
            Add("SplineController", () =>
            {
                var canvas = Basics();
                var train = Rider("Train", 1f);
                // Playing on awake is off, so the train waits for a button instead of moving on
                // its own.
                Wiring.Set(train, "m_PlayOnAwake", false);
                var controller = new GameObject("SplineController").AddComponent<SplineController>();
                controller.splineAnimate = train;
                Part<Button>(null, "PlayButton", canvas).onClick.AddListener(controller.PlayMovement);
                Part<Button>(null, "RestartButton", canvas).onClick.AddListener(controller.RestartMovement);
            });
            Add("SplinePlay", () =>
            {
                Basics();
                // Same 10-unit track as the train, over 4 seconds instead of 1.
                Rider("SplinePlay", 4f).gameObject.AddComponent<SplinePlay>();
            });
        }

        /// <summary>An object with a unit box collider standing for a model.</summary>
        static GameObject Solid(string name, Vector3 position)
        {
            // BoxCollider's default size is one unit on each side.
            var go = new GameObject(name, typeof(BoxCollider));
            go.transform.position = position;
            return go;
        }

        /// <summary>A trigger box tagged and named as a pole, 16 units along x.</summary>
        static void Pole(string tag, Vector3 position)
        {
            var pole = Solid(tag, position);
            // Name and tag are the same string; Unity accepts only tags already defined in the
            // project.
            pole.tag = tag;
            var box = pole.GetComponent<BoxCollider>();
            box.size = new Vector3(16f, 4f, 4f);
            // As a trigger, the pole reports overlaps without blocking the mover.
            box.isTrigger = true;
        }

        /// <summary>A spline through the knots, in world space.</summary>
        static SplineContainer Track(params Vector3[] knots)
        {
            var track = new GameObject("Track").AddComponent<SplineContainer>();
            // Spline.Add appends, so the knots keep their order. The container is a new object at
            // the origin, so the knot positions are also world positions.
            foreach (var k in knots) track.Spline.Add(new BezierKnot(k));
            return track;
        }

        /// <summary>An object animated along a straight 10-unit track in the given seconds.</summary>
        static SplineAnimate Rider(string name, float duration)
        {
            var rider = new GameObject(name).AddComponent<SplineAnimate>();
            // The track runs from (0, 0, 0) to (10, 0, 0), which the rider covers in Duration
            // seconds.
            rider.Container = Track(Vector3.zero, new Vector3(10f, 0f, 0f));
            rider.Duration = duration;
            return rider;
        }
    }
}
