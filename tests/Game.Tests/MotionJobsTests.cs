/*
 * Drives the rotate, drag and spline components with simulated slider moves, mouse drags, touch
 * swipes and frame steps, then checks the transforms, events and spline positions that result.
 * Expected values are worked out from each drag's pixel distance, the component settings in the
 * scene, and the camera geometry captured in PixelAt10. Handlers for ObjectDragController's static
 * events are added inside try blocks and removed in finally, so a failing step cannot leave one
 * attached for later tests. Angles are folded into signed form before they are compared, so a
 * small negative angle is not read as nearly 360.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The rotate, drag and spline jobs: objects turned by sliders and drags, moved by the mouse and touches, and
    /// carried along splines.</summary>
    public class MotionJobsTests
    {
        /// <summary>World units a screen pixel spans at depth 10 before the default camera (fov 60, 1080 px high).</summary>
        static readonly float PixelAt10 = 10f * Mathf.Tan(30f * Mathf.Deg2Rad) / 540f;

        /// <summary>
        /// Passes when actual lies within the tolerance of expected, bounds included; the default
        /// tolerance is 0.001.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        /// <summary>
        /// Maps angles above 180 onto negative ones: 330 becomes −30, while 180 itself stays 180.
        /// </summary>
        static float Signed(float angle) => angle > 180f ? angle - 360f : angle;

        [Fact] // J-E-31
        public void ObjectRotationWithSliderTurnsToTheSlidersAngles()
        {
            Start("ObjectRotationWithSlider");
            User.Slide("xRotationSlider", 30f);
            User.Slide("yRotationSlider", 45f);
            var e = Go("ObjectRotationWithSlider").transform.eulerAngles;
            Near(30f, e.x, 0.01f);
            Near(45f, e.y, 0.01f);
            // The z angle is folded, so a value such as 359.995 counts as zero.
            Near(0f, Signed(e.z), 0.01f);
        }

        [Fact] // J-E-32
        public void RotateOnDragsTurnsItsTargetsByTheHorizontalDrag()
        {
            Start("RotateOnDrags");
            User.Drag("Model", 120f, 50f);
            // A horizontal drag of 120 pixels is expected to give 120 × 10 / 60 = 20 degrees about
            // y.
            Near(120f * 10f / 60f, Go("Model").transform.eulerAngles.y, 0.01f);
        }

        [Fact] // J-E-32
        public void RotateOnDragsIgnoresADragThatStartsOverTheUi()
        {
            // The setup callback places an Image panel under the Canvas, so the drag begins over
            // UI and the model must keep its identity rotation.
            Start("RotateOnDrags", () => new GameObject("Panel", typeof(RectTransform), typeof(Image)).transform.SetParent(Go("Canvas").transform, false));
            User.Drag("Panel", 120f, 0f);
            Assert.Equal(Quaternion.identity, Go("Model").transform.rotation);
        }

        [Fact] // J-E-33
        public void ObjectsRotatorOnTouchClickSpinsAboutWorldUpWhileHeld()
        {
            Start("ObjectsRotatorOnTouchClick");
            User.Drag("ObjectsRotatorOnTouchClick", 100f, 0f);
            // A horizontal drag of 100 pixels is expected to turn the object 2 × 10 = 20 degrees
            // about y.
            Near(2f * 10f, Go("ObjectsRotatorOnTouchClick").transform.eulerAngles.y, 0.01f);
        }

        [Fact] // J-E-33
        public void ObjectsRotatorOnTouchClickClampsTheLimitedAxisAndHeedsItsButton()
        {
            Start("ObjectsRotatorOnTouchClick", () =>
            {
                var r = Find<ObjectsRotatorOnTouchClick>();
                // The setup enables y rotation and switches rotation from the left button to
                // button 1.
                r.rotateY = true;
                r.isLeftClickToRotate = false;
            });
            var t = Go("ObjectsRotatorOnTouchClick").transform;
            // The same drag with the left button leaves the rotation untouched.
            User.Drag(t.name, 0f, 200f);
            Assert.Equal(Quaternion.identity, t.rotation);
            User.Drag(t.name, 0f, 200f, button: 1);
            // With button 1, a vertical drag of 200 pixels is expected to end at exactly −30
            // degrees about x, with y left at zero.
            Near(-30f, Signed(t.eulerAngles.x), 0.01f);
            Near(0f, Signed(t.eulerAngles.y), 0.01f);
        }

        [Fact] // J-E-35
        public void TransformControllerMovesOnRightDragAndTurnsOnLeftDrag()
        {
            Start("TransformController");
            var t = Go("TransformController").transform;
            User.Drag(t.name, 100f, 100f, button: 1);
            // Unity's Vector3 == allows tiny float errors, so this exact-looking comparison holds
            // after float arithmetic.
            Assert.True(new Vector3(0.1f, 0f, 5.1f) == t.position);
            User.Drag(t.name, 100f, 0f);
            // A horizontal left drag of 100 pixels is expected to give 3 × 10 = 30 degrees about
            // y, with x left at zero.
            Near(3f * 10f, t.localEulerAngles.y, 0.01f);
            Near(0f, Signed(t.localEulerAngles.x), 0.01f);
        }

        [Fact] // J-E-35
        public void TransformControllerClampsTheTotalAndNeedsAPressOnItsCollider()
        {
            // The extra empty object sits beside the target, so a drag that starts on it misses
            // the target's collider and must not rotate it.
            Start("TransformController", () => new GameObject("Beside").transform.position = new Vector3(3f, 0f, 5f));
            var t = Go("TransformController").transform;
            User.Drag("Beside", 100f, 0f);
            Assert.Equal(Quaternion.identity, t.localRotation);
            // At 30 degrees per 100 pixels, 200 pixels would give 60 degrees, but the result is
            // capped at 45. The 100-pixel drag back then gives 45 − 30 = 15, so the cap applies to
            // the stored total and not only to the shown angle.
            User.Drag(t.name, 200f, 0f);
            Near(45f, t.localEulerAngles.y, 0.01f);
            User.Drag(t.name, -100f, 0f);
            Near(15f, t.localEulerAngles.y, 0.01f);
        }

        [Fact] // J-E-36
        public void PullControlKeepsTheObjectUnderTheMouseAtItsDepth()
        {
            Start("PullControl");
            User.Drag("PullControl", 192f, 108f);
            // One pixel at depth 10 spans 10 × tan 30° / 540 ≈ 0.010692 units, so the object
            // should end at about x 2.053 and y 1.155, still at depth 10.
            Assert.True(new Vector3(192f * PixelAt10, 108f * PixelAt10, 10f) == Go("PullControl").transform.position);
        }

        [Fact] // J-E-37
        public void ObjectDragControllerEasesTowardThePointerAndAnnouncesTheDrag()
        {
            Start("ObjectDragController");
            int dragging = 0;
            Transform ended = null;
            Action onDragging = () => dragging++;
            Action<Transform> onEnd = t => ended = t;
            ObjectDragController.OnDragging += onDragging;
            ObjectDragController.OnDragEnd += onEnd;
            try
            {
                User.Drag("ObjectDragController", 192f, 0f);
                // The extra step after the drag lets the easing and the drag-end event run.
                Player.Step();
            }
            finally
            {
                ObjectDragController.OnDragging -= onDragging;
                ObjectDragController.OnDragEnd -= onEnd;
            }
            var p = Go("ObjectDragController").transform.position;
            // The object eases toward the pointer, so after the step it is expected between
            // halfway and the full 192 pixels' worth of distance.
            Assert.InRange(p.x, 0.5f * 192f * PixelAt10, 192f * PixelAt10);
            Near(0f, p.y);
            Near(10f, p.z);
            // This drag plus one step must raise OnDragging exactly 11 times, and OnDragEnd must
            // pass the dragged transform.
            Assert.Equal(11, dragging);
            Assert.Same(Go("ObjectDragController").transform, ended);
        }

        [Fact] // J-E-37
        public void ObjectDragControllerStopsShortOfTheWallAndKeepsLockedAxes()
        {
            Start("ObjectDragController", () => Find<ObjectDragController>().allowY = false);
            int blocked = 0;
            Action<Transform> onBlock = _ => blocked++;
            ObjectDragController.OnDragEndWithBlock += onBlock;
            // A drag of 600 pixels would cover about 6.4 units, yet x must stop between 2 and 2.5.
            // Because allowY is off, y stays at zero, and OnDragEndWithBlock must fire at least
            // once.
            try { User.Drag("ObjectDragController", 600f, 300f); }
            finally { ObjectDragController.OnDragEndWithBlock -= onBlock; }
            var p = Go("ObjectDragController").transform.position;
            Assert.InRange(p.x, 2f, 2.5f);
            Assert.Equal(0f, p.y);
            Assert.True(blocked > 0);
        }

        [Fact] // J-E-37
        public void ObjectDragControllerDragsATouchedBodyThatIsKinematicOnlyWhenIdle()
        {
            Start("ObjectDragController", () => Go("ObjectDragController").AddComponent<Rigidbody>());
            var body = Go("ObjectDragController").GetComponent<Rigidbody>();
            // The component keeps the added body kinematic and without gravity while nothing is
            // dragging it.
            Assert.True(body.isKinematic);
            Assert.False(body.useGravity);
            User.Swipe("ObjectDragController", 0f, 108f);
            // During the touch the body is not kinematic; one step after the swipe ends it is
            // kinematic again.
            Assert.False(body.isKinematic);
            Player.Step();
            Assert.True(body.isKinematic);
            Assert.InRange(Go("ObjectDragController").transform.position.y, 0.3f * 108f * PixelAt10, 108f * PixelAt10);
        }

        [Fact] // J-E-37
        public void ObjectDragControllerEndsTheDragOfTheTouchedObjectOnly()
        {
            Start("GravityMassController");
            var ended = new List<Transform>();
            Action<Transform> onEnd = ended.Add;
            ObjectDragController.OnDragEnd += onEnd;
            try { User.Swipe("Object1", 0f, 50f); Player.Step(); }
            finally { ObjectDragController.OnDragEnd -= onEnd; }
            // The scene holds more than Object1, yet only Object1's transform must reach
            // OnDragEnd.
            Assert.Equal(new[] { Go("Object1").transform }, ended);
        }

        [Fact] // J-E-40
        public void MoveAlongSplineSpeedsUpAtTheLeftPoleAndSlowsAtTheRightFacingAlongTheTrack()
        {
            Start("MoveAlongSpline");
            var mover = Go("MoveAlongSpline").transform;
            // Measures the distance covered in one step and multiplies by 60 to get units per
            // second.
            float Speed()
            {
                var from = mover.position;
                Player.Step();
                return (mover.position - from).magnitude * 60f;
            }
            void RunUntil(Func<bool> reached)
            {
                // Gives up after 60 × 30 = 1800 steps and then asserts, so a mover that never
                // reaches the region fails instead of looping forever.
                for (int i = 0; i < 60 * 30 && !reached(); i++) Player.Step();
                Assert.True(reached());
            }
            Near(1f, Speed(), 0.01f);
            RunUntil(() => mover.position.x > 20f && mover.position.z < 5f);
            // Past x 20 on the near side, the speed is expected to have grown from 1 to 8, with
            // the mover facing within 2 degrees of +x.
            Near(8f, Speed(), 0.01f);
            Assert.InRange(Vector3.Angle(Vector3.right, mover.forward), 0f, 2f);
            RunUntil(() => mover.position.z > 5f);
            // After crossing z 5, a further 1.1 seconds should bring the speed down to 4. On the
            // far side it reaches 2 and faces −x.
            Player.Run(1.1f);
            Near(4f, Speed(), 0.01f);
            RunUntil(() => mover.position.x < 20f && mover.position.z > 15f);
            Near(2f, Speed(), 0.01f);
            Assert.InRange(Vector3.Angle(Vector3.left, mover.forward), 0f, 2f);
        }

        [Fact] // J-E-41
        public void SplineControllerButtonsPlayTheTrainOverSixSecondsAndRewindIt()
        {
            Start("SplineController");
            var train = Go("Train").transform;
            Player.Run(1f);
            // The train stays at the origin until Play is clicked.
            Assert.Equal(Vector3.zero, train.position);
            User.Click("PlayButton");
            Player.Run(3f);
            Near(5f, train.position.x, 0.01f);
            User.Click("RestartButton");
            // Restart puts the train back near x 0; the range allows for a frame's worth of
            // movement.
            Assert.InRange(train.position.x, 0f, 0.1f);
        }

        [Fact] // J-E-42
        public void SplinePlayPlaysFromARandomOffsetWithAJitteredDuration()
        {
            Start("SplinePlay");
            var animate = Find<SplineAnimate>();
            Assert.InRange(animate.StartOffset, 0.1f, 1f);
            Assert.InRange(animate.Duration, 3.5f, 4.5f);
            var rider = Go("SplinePlay").transform;
            Player.Run(0.5f);
            // The position is rebuilt from elapsed time over duration plus the start offset,
            // wrapped into 0 to 1. For example, offset 0.9, duration 4 and elapsed 0.5 give 0.125
            // + 0.9 = 1.025, which wraps to 0.025, so x is 0.25.
            float t = Mathf.Repeat(animate.ElapsedTime / animate.Duration + animate.StartOffset, 1f);
            Assert.True(new Vector3(10f * t, 0f, 0f) == rider.position);
        }
    }
}
