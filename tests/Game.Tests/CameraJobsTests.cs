/*
 * Starts each camera-control scene by name, drives it with simulated mouse drags, wheel scrolls,
 * pinches and finger swipes, runs play time, and compares the main camera's pose and field of
 * view, a target's position or a Cinemachine composer's offset with values worked from the
 * controls' rates. Near compares floats or vectors within a tolerance, and Angle folds 0..360
 * euler angles to -180..180 so small negative turns compare as negatives. Every check reads state
 * left by the Start, input and Run calls earlier in the same test.
 */
using StandIn;
using Unity.Cinemachine;
using UnityEngine;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The camera controls' jobs: orbit, zoom, pan and aim by mouse, wheel and touch, following a target, and the
    /// arrow that keeps its size on screen; each started as the host starts it.</summary>
    public class CameraJobsTests
    {
        /// <summary>
        /// Passes when actual lies in the closed range expected ± tolerance; the default 0.01
        /// accepts 24.99..25.01 for 25.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        /// <summary>
        /// Bounds the straight-line distance between the vectors, not each axis, and prints both on
        /// failure.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");
        /// <summary>An euler angle as -180..180.</summary>
        static float Angle(float degrees) => ((degrees % 360f) + 540f) % 360f - 180f;
        /// <summary>
        /// Re-read on each use, so it follows whichever camera is Camera.main at that moment.
        /// </summary>
        static Transform View => Camera.main.transform;

        [Fact] // J-E-1
        public void ArrowIndicatorDrawsItsLineAndAimsAndSizesItsHeadByTheCameraDistance()
        {
            Start("ArrowIndicator");
            var line = Go("ArrowIndicator").GetComponent<LineRenderer>();
            var head = Go("arrowHead").transform;
            Near(Vector3.zero, line.GetPosition(0));
            Near(new Vector3(2, 0, 0), line.GetPosition(1));
            Near(new Vector3(2, 0, 0), head.position);
            Near(Vector3.right, head.up);
            // The camera is 10 units from the start; the lens is Cinemachine's default 40 degrees.
            float scale = 10f * Mathf.Tan(20f * Mathf.Deg2Rad) * 0.1f;
            // Half the 40-degree lens is 20°, so scale = 10 × tan 20° × 0.1 ≈ 0.364, giving widths
            // near 0.0364 and a head x scale near 0.182.
            Near(scale * 0.1f, line.startWidth, 1e-4f);
            Near(scale * 0.1f, line.endWidth, 1e-4f);
            Near(scale * 0.5f, head.localScale.x, 1e-4f);
        }

        [Fact] // J-E-1
        public void ArrowHeadFadesOutWhenTurnedFromTheCameraAndInAgainWhenTurnedBack()
        {
            Start("ArrowIndicator");
            var material = Go("arrowHead").GetComponent<Renderer>().material;
            Near(1f, material.color.a, 1e-4f);
            Go("ArrowIndicator").transform.rotation = Quaternion.identity;
            Player.Step();
            // One frame takes 5/60 ≈ 0.083 off the alpha: a fade of 5 a second at the 1/60 s frame
            // the other numbers here assume.
            Near(1f - 5f / 60f, material.color.a, 1e-4f);
            Player.Run(2f);
            // Two seconds far exceed the 0.2 s a full fade takes at that rate.
            Near(0f, material.color.a);
            Go("ArrowIndicator").transform.rotation = Quaternion.Euler(0f, 135f, 0f);
            Player.Run(3f);
            // At 135° yaw the alpha is expected to settle at 0.5, not 1.
            Near(0.5f, material.color.a);
        }

        [Fact] // J-E-3
        public void CameraOrbitControllerOrbitsOnALeftDragZoomsOnTheWheelAndClearsToAColour()
        {
            Start("CameraOrbitController");
            User.Drag("target", 100, -60);
            User.Scroll("target", 0, 5);
            User.Pinch("target", 100);
            Player.Run(3f);
            // A pixel is 0.1 axis units; a unit turns orbitSpeed x frame time x 10 degrees.
            float perPixel = 0.1f * 5f / 60f * 10f;
            // perPixel ≈ 0.0833°, so the 100 px sideways drag gives about 8.33° of yaw and the 60
            // px downward drag about 5° of pitch.
            Near(100 * perPixel, Angle(View.eulerAngles.y));
            Near(60 * perPixel, Angle(View.eulerAngles.x));
            Near(Quaternion.Euler(60 * perPixel, 100 * perPixel, 0) * Vector3.back * 10f, View.position);
            // 40 − 5 − 10 = 25: five wheel notches take 5 degrees and the 100 px pinch 10.
            Near(40f - 5 * 0.1f * 10f - 100 * 0.1f, Camera.main.fieldOfView);
            Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
        }

        [Fact] // J-E-3
        public void CameraOrbitControllerIgnoresDragsOverUiAndClampsTheYawAndTheZoom()
        {
            Start("CameraOrbitController");
            User.Drag("Canvas", 100, 0);
            Player.Run(1f);
            Near(0f, Angle(View.eulerAngles.y));
            User.Drag("target", -1000, 0);
            User.Scroll("target", 0, 100);
            Player.Run(3f);
            // Unclamped, −1000 px would be about −83° of yaw and 100 notches would take the lens
            // below zero; −45 and 10 are the clamps.
            Near(-45f, Angle(View.eulerAngles.y));
            Near(10f, Camera.main.fieldOfView);
        }

        [Fact] // J-E-3
        public void CameraOrbitControllerStopsOrbitingWhenTheLeftButtonIsReleasedOverUi()
        {
            Start("CameraOrbitController");
            User.Drag("target", 100, 0);
            User.Scroll("Canvas", 0, 1);
            User.Drag("target", 100, 0, 1);
            Player.Run(3f);
            // Only the first drag counts, about 8.33° of yaw; the button-1 drag after the scroll
            // over the Canvas adds none.
            Near(100 * 0.1f * 5f / 60f * 10f, Angle(View.eulerAngles.y));
        }

        [Fact] // J-E-3
        public void CameraOrbitControllerPansItsTargetAgainstARightOrMiddleDragWithinTheClamp()
        {
            Start("CameraOrbitController");
            var target = Go("target").transform;
            User.Drag("target", 100, 0, 1);
            Player.Run(1f);
            // 100 px with button 1 moves the target −100 × 0.1 × 10 / 60 ≈ −1.67 along x, against
            // the drag, without turning the camera.
            Near(new Vector3(-100 * 0.1f * 10f / 60f, 0, 0), target.position);
            Near(0f, Angle(View.eulerAngles.y));
            User.Drag("target", 0, -1000, 2);
            Player.Run(1f);
            // The 1000 px downward button-2 drag would lift the target about 16.7 units; 5 is the
            // height clamp.
            Near(5f, target.position.y);
        }

        [Fact] // J-E-4
        public void PhysicsCameraOrbitControllerOrbitsByMouseAndFingerWithinLimitsAndPinchZooms()
        {
            Start("PhysicsCameraOrbitController");
            User.Drag("target", 100, -40);
            User.Swipe("target", -40, 0);
            User.Pinch("target", 100);
            Player.Run(3f);
            // An axis unit (10 px) turns orbitSpeed degrees, a finger's pixel orbitSpeed x 0.05; yaw stops at 45.
            Near(45f - 40 * 5f * 0.05f, Angle(View.eulerAngles.y));
            Near(20f, Angle(View.eulerAngles.x));
            Near(40f - 100 * 0.1f, Camera.main.fieldOfView);
        }

        [Fact] // J-E-5
        public void ModelViewerControllerRotatesOnAMouseDragAndZoomsOnTheWheelAndAPinch()
        {
            Start("ModelViewerController");
            User.Drag("target", 100, 50);
            User.Scroll("target", 0, 5);
            User.Pinch("target", 100);
            Player.Run(3f);
            // The 100 × 50 px drag gives 10° of yaw and −5° of pitch, a tenth of a degree a pixel,
            // at a distance of 5.
            Near(10f, Angle(View.eulerAngles.y));
            Near(-5f, Angle(View.eulerAngles.x));
            Near(Quaternion.Euler(-5, 10, 0) * Vector3.back * 5f, View.position);
            // Five notches take 5 degrees but the 100 px pinch only 1, leaving 34.
            Near(40f - 5f - 1f, Camera.main.fieldOfView);
            Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
        }

        [Fact] // J-E-5
        public void ModelViewerControllerGoesOnFromTheCamerasYawWhenAFingerFollowsALeftwardOrbit()
        {
            Start("ModelViewerController");
            User.Drag("target", -100, 0);
            Player.Run(3f);
            Near(-10f, Angle(View.eulerAngles.y));
            User.Swipe("target", 40, 0);
            Player.Run(3f);
            // After the −10° orbit, a 40 px rightward swipe lands between −10 and −5, continuing
            // from the camera's yaw rather than from 0.
            Assert.InRange(Angle(View.eulerAngles.y), -10f, -5f);
        }

        [Fact] // J-E-6
        public void UpdateCameraControllerOrbitsItsTargetFacingItOnAFingerOrMouseDrag()
        {
            Start("UpdateCameraController");
            User.Swipe("Target", 0, -120);
            User.Drag("Target", 120, 0);
            var cam = Go("UpdateCameraController").transform;
            // A finger's pixel, or a mouse axis unit (10 px), turns orbitSpeed x frame time degrees.
            Near(10f, Angle(cam.eulerAngles.x));
            Near(1f, Angle(cam.eulerAngles.y));
            Near(Quaternion.Euler(10, 1, 0) * Vector3.back * 10f, cam.position);
            Near(-cam.position.normalized, cam.forward, 1e-4f);
        }

        [Fact] // J-E-7
        public void CameraOrbitUtilitiesOrbitsItsTargetAFifthOfADegreeAPixel()
        {
            Start("CameraOrbitUtilities");
            User.Drag("Target", 100, 0);
            Player.Run(3f);
            // 100 px at 0.2° a pixel is 20°, putting the camera near (5.13, 0, 14.10) on a radius
            // of 15, facing the origin.
            Near(new Vector3(15f * Mathf.Sin(20f * Mathf.Deg2Rad), 0, 15f * Mathf.Cos(20f * Mathf.Deg2Rad)), View.position);
            Near(-View.position.normalized, View.forward, 1e-4f);
        }

        [Fact] // J-E-7
        public void CameraOrbitUtilitiesWithoutATargetOrbitsANewOneAtTheOrigin()
        {
            Start("CameraOrbitUtilities", () => Find<CameraOrbitUtilities>().target = null);
            // With the target cleared as the scene starts, a GameObject named CameraTarget is
            // expected at the origin and the camera 15 units along z.
            Assert.Equal(Vector3.zero, Go("CameraTarget").transform.position);
            Near(new Vector3(0, 0, 15), View.position);
        }

        [Fact] // J-E-8
        public void CameraFollowTargetBringsTheCameraBehindTheMovedTargetAndRestoresItWhenDisabled()
        {
            Start("CameraFollowTarget");
            Go("Target").transform.position = new Vector3(4, 0, 0);
            Player.Run(3f);
            Near(new Vector3(4, 5, -10), View.position);
            // With damping only the yaw turns toward the target.
            Near(0f, Angle(View.eulerAngles.y), 0.1f);
            Near(0f, Angle(View.eulerAngles.x));
            Find<CameraFollowTarget>().enabled = false;
            // Disabling puts the camera straight back at (−10, 0, 0) facing 90° of yaw, with no
            // Run in between.
            Near(new Vector3(-10, 0, 0), View.position);
            Near(90f, View.eulerAngles.y);
        }

        [Fact] // J-E-8
        public void CameraFollowTargetStaysPutWhenStoppedAndLogsWithoutACamera()
        {
            Start("CameraFollowTarget");
            Find<CameraFollowTarget>().StopFollowing();
            Player.Run(1f);
            Near(new Vector3(-10, 0, 0), View.position);
            Start("CameraFollowTarget", () => Find<CameraFollowTarget>().referenceCamera = null);
            Assert.Contains("Error: Reference camera not assigned!", Player.Log);
        }

        [Fact] // J-E-9
        public void PanControllerMovesTheCameraAgainstAMiddleDragWithinItsRange()
        {
            Start("PanController");
            User.Drag("PanController", 100, 50, 2);
            // A 100 × 50 px button-2 drag moves the camera by (−1, −0.5), a hundredth of a unit a
            // pixel against the drag, with z unchanged.
            Near(new Vector3(-1f, -0.5f, -10f), View.position);
        }

        [Fact] // J-E-9
        public void PanControllerIgnoresADragBegunOverUiAndStopsAtItsRange()
        {
            Start("PanController");
            User.Drag("Canvas", 100, 50, 2);
            Near(new Vector3(0, 0, -10), View.position);
            User.Drag("PanController", -1000, 0, 2);
            // −1000 px would move it +10 along x; its range stops it at 5.
            Near(new Vector3(5f, 0, -10f), View.position);
        }

        [Fact] // J-E-10
        public void PaningControllerMovesTheComposerOffsetAgainstAMiddleDragOrTwoFingersWithinLimits()
        {
            Start("PaningController");
            var composer = Find<CinemachinePositionComposer>();
            User.Drag("PaningController", 100, 50, 2);
            // 0.005 a pixel against the drag: 100 × 50 px gives (−0.5, −0.25).
            Near(new Vector3(-0.5f, -0.25f, 0), composer.TargetOffset);
            User.Swipe("PaningController", 40, 20, fingers: 2);
            Player.Step();
            // The two-finger 40 × 20 px swipe adds (−0.4, −0.2), twice the mouse rate.
            Near(new Vector3(-0.9f, -0.45f, 0), composer.TargetOffset);
            User.Drag("PaningController", -1000, -1000, 2);
            Near(new Vector3(2f, 1f, 0), composer.TargetOffset);
        }

        [Fact] // J-E-11
        public void RotationControllerShiftsTheAimOffsetOnARightDragOrAFinger()
        {
            Start("RotationController");
            var composer = Find<CinemachineRotationComposer>();
            User.Drag("CinemachineCamera", 100, 50, 1);
            // A tenth a pixel with the vertical sign flipped: 100 × 50 px gives (10, −5).
            Near(new Vector3(10f, -5f, 0), composer.TargetOffset);
            User.Swipe("CinemachineCamera", 20, 10);
            // The 20 × 10 px swipe adds (4, −2), twice the mouse's rate.
            Near(new Vector3(14f, -7f, 0), composer.TargetOffset);
        }
    }
}
