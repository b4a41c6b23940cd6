/*
 * Checks the physics lesson controllers. Each test starts one scene through the shared Play
 * helpers, drives it with simulated clicks, keys, drags and typed input, and advances time with
 * Player.Run or single Player.Step frames. It then compares positions, rotations, texts, colours
 * and logged lines against values worked out from the lesson's formulas. Expected values are
 * written as the formula rather than a literal, so each number can be traced back to its inputs.
 * Tolerances absorb the error that comes from stepping frame by frame.
 */
using System.Reflection;
using Assets.SuperGoalie.Scripts.Entities;
using Physics;
using StandIn;
using TMPro;
using UnityEngine;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The physics lessons that run on their own: falling and pushed bodies, gravity between masses, the magnet
    /// steps, the car, the forks, the wave, the X-ray bench, Kepler's subsections and two helpers.</summary>
    public class LessonJobsTests
    {
        /// <summary>
        /// The band is inclusive. With the default 1e-3 tolerance, Near(5, 5.0009) passes and
        /// Near(5, 5.002) fails.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        /// <summary>
        /// Maps a 0..360 Euler angle onto -180..180 so that turns one way read as negative. For
        /// example, 350 becomes -10, while exactly 180 stays 180.
        /// </summary>
        static float Signed(float angle) => angle > 180f ? angle - 360f : angle;
        static string Text(string name) => Go(name).GetComponent<TMP_Text>().text;
        static Color Colour(string name) => Go(name).GetComponent<Renderer>().material.color;

        [Fact] // J-C-22
        public void FallingObjectFallsUnderTheSetGravityAndItsTimerStopsOnLanding()
        {
            // The setup sets gravity to -5, so the fall below runs under 5 rather than the 9.81
            // the next test relies on.
            Start("FallingObjectController", () => Find<FallingObjectController>().newGravity = new Vector3(0f, -5f, 0f));
            float time = 0f, gravity = 0f, speed = 0f;
            // The event reports time, gravity, speed and height. The tuple assignment keeps only
            // the most recent report of the first three.
            Find<FallingObjectController>().OnFallingObjectUpdate += (t, g, v, y) => (time, gravity, speed) = (t, g, v);
            var body = Go("FallingObject").transform;
            // Before Space is pressed, the body holds its start height of 10 however long time
            // runs.
            Player.Run(0.5f);
            Assert.Equal(10f, body.position.y);
            User.Key(KeyCode.Space);
            // Falling from rest with g = 5, the speed should be 5·t and the height 10 − 2.5·t²,
            // both checked against the reported t.
            Player.Run(1f);
            Assert.Equal(-5f, gravity);
            Near(5f * time, speed, 0.15f);
            Near(10f - 2.5f * time * time, body.position.y, 0.15f);
            // The body lands at y = 0.5 after falling 9.5, which takes sqrt(2·9.5/5) ≈ 1.95 s. The
            // timer must still read that after three seconds in all, so it stopped on landing.
            Player.Run(2f);
            Near(0.5f, body.position.y);
            Near(Mathf.Sqrt(2f * 9.5f / 5f), time, 0.05f);
        }

        [Fact] // J-C-22
        public void FallingObjectIsThrownUpByItsButtonAndTheResetButtonStopsTheTimer()
        {
            Start("FallingObjectController");
            float time = 0f, speed = 0f;
            // Only the time and speed from each report are kept here.
            Find<FallingObjectController>().OnFallingObjectUpdate += (t, g, v, y) => (time, speed) = (t, v);
            // ApplyVelocity throws the body up at 10 under the default 9.81. Then v = 10 − 9.81t
            // and y = 10 + 10t − 4.905t², so at t = 0.5, v ≈ 5.1 and y ≈ 13.8.
            User.Click("ApplyVelocity");
            Player.Run(0.5f);
            Near(10f - 9.81f * time, speed, 0.15f);
            Near(10f + 10f * time - 4.905f * time * time, Go("FallingObject").transform.position.y, 0.15f);
            // The time is captured after reset. It must not move over the next half second, which
            // shows the timer stopped rather than restarted.
            User.Click("ResetSimulation");
            float stopped = time;
            Player.Run(0.5f);
            Assert.Equal(stopped, time);
        }

        [Fact] // J-C-23
        public void CenterOfMassClickPushesTheBodyAwayAndBlinksTheTaggedCubeTwice()
        {
            Start("CenterOfMassController");
            var cube = Find<CenterOfMassController>().colorCube;
            // The cube lights at once on the click, is off by 0.25 s, on again by 0.45 s and off
            // by 0.65 s: two blinks.
            User.Click("Body");
            Assert.True(cube.activeSelf);
            Player.Run(0.25f);
            Assert.False(cube.activeSelf);
            Player.Run(0.2f);
            Assert.True(cube.activeSelf);
            Player.Run(0.2f);
            Assert.False(cube.activeSelf);
            // The body starts at z = 10. This band allows a push of 9 to 10 units a second over
            // 0.6 to 0.7 s, so z must lie between 15.4 and 17.
            Assert.InRange(Go("Body").transform.position.z, 10f + 9f * 0.6f, 10f + 10f * 0.7f);
        }

        [Fact] // J-C-23
        public void CenterOfMassPushOffTheCentreTurnsTheBodyAndAMissMovesNothing()
        {
            // An extra object at x = 0.4, in front of the body at z = 9.5, gives a click point off
            // the body's centre.
            Start("CenterOfMassController", () => new GameObject("Edge").transform.position = new Vector3(0.4f, 0f, 9.5f));
            var body = Go("Body").transform;
            // Clicking the ground misses the body, so it must stay exactly where it started and
            // the cube must not light.
            User.Click("Ground");
            Player.Run(0.5f);
            Assert.True(new Vector3(0f, 0f, 10f) == body.position);
            Assert.False(Find<CenterOfMassController>().colorCube.activeSelf);
            // A push right of centre must turn the body so that its signed yaw lands between -90
            // and -10 degrees.
            User.Click("Edge");
            Player.Run(0.3f);
            Assert.InRange(Signed(body.eulerAngles.y), -90f, -10f);
        }

        [Fact] // J-C-24
        public void GravitationalFieldShowsTheDistanceAndLogsTheFieldsOfTheTypedMasses()
        {
            Start("GravitationalFieldController");
            // The trailing newline submits each field.
            User.Type("mBigObjectMassInputField", "100\n");
            User.Type("mSmallObjectMassInputField", "2\n");
            // Clearing the log means the checks see only lines written during the next frame.
            Player.Log.Clear();
            Player.Step();
            // With r = 4, r² = 16, and each typed mass is scaled by 5e6. So the first field is
            // 6.674e-11·5e8/16 ≈ 2.09e-3, and the text matches only if it is formed with the same
            // float arithmetic and default formatting.
            Assert.Equal("r = 4", Text("mRValueText"));
            Assert.Contains("Gravitational Field at Object 2 due to Object 1: " + 6.674e-11f * (100f * 5e6f) / 16f, Player.Log);
            Assert.Contains("Gravitational Field at Object 1 due to Object 2: " + 6.674e-11f * (2f * 5e6f) / 16f, Player.Log);
        }

        [Fact] // J-C-25
        public void GravityMassShowsTheForceOfTheTypedMassesAndFollowsADraggedMassAndARetypedOne()
        {
            Start("GravityMassController");
            User.Type("mObject1MassInputField", "2\n");
            User.Type("mObject2MassInputField", "3\n");
            Player.Step();
            // The typed masses are scaled by 1000, giving 2000 and 3000. At r = 4, F =
            // 6.6743e-11·6e6/16 ≈ 2.5e-5.
            Assert.Equal("r = 4.00", Text("mRvalue"));
            Assert.Equal("Gravitational Force = " + 6.6743e-11f * (2000f * 3000f / 16f), Text("mGravitationalConstant"));
            // After Object2 is dragged, r is read back from the scene rather than predicted. Both
            // the two-decimal r text and the force must follow it.
            User.Drag("Object2", 200f, 0f);
            Player.Step();
            float r = Vector3.Distance(Go("Object1").transform.position, Go("Object2").transform.position);
            Assert.True(r > 4.5f);
            Assert.Equal("r = " + r.ToString("0.00"), Text("mRvalue"));
            Assert.Equal("Gravitational Force = " + 6.6743e-11f * (2000f * 3000f / (r * r)), Text("mGravitationalConstant"));
            // Retyping a mass recomputes the force at the unchanged r, now with 5000·3000.
            User.Type("mObject1MassInputField", "5\n");
            Player.Step();
            Assert.Equal("Gravitational Force = " + 6.6743e-11f * (5000f * 3000f / (r * r)), Text("mGravitationalConstant"));
        }

        [Fact] // J-C-26
        public void NorthSouthPoleShowsOnlyTheStepsObjectsAndTweensTheCameraToItsView()
        {
            Start("NorthSouthPoleController");
            var c = Find<NorthSouthPoleController>();
            // Each step in mData owns its objects. Index 0 of the first two steps is compared as
            // they are shown in turn.
            GameObject first = c.mData[0].mObjects[0], second = c.mData[1].mObjects[0];
            Assert.False(first.activeSelf);
            // The first step's object appears and the lens reaches 30 within 1.4 s of start.
            Player.Run(1f + 0.4f);
            Assert.True(first.activeSelf);
            Near(30f, c.mVirtualCamera.m_Lens.FieldOfView);
            // Clicking Step2 swaps the objects at once, but the field of view needs the following
            // 0.4 s to reach 60.
            User.Click("Step2");
            Assert.False(first.activeSelf);
            Assert.True(second.activeSelf);
            Player.Run(0.4f);
            Near(60f, c.mVirtualCamera.m_Lens.FieldOfView);
        }

        /// <summary>The turn of a transform's local rotation over the seconds.</summary>
        static Quaternion Turn(Transform t, float seconds)
        {
            // The result is inverse(before)·after, the turn in local space over the interval. It
            // is identity when nothing rotated.
            var before = t.localRotation;
            Player.Run(seconds);
            return Quaternion.Inverse(before) * t.localRotation;
        }

        /// <summary>
        /// True only when the turn moved neither the forward nor the up axis, that is, no rotation
        /// at all.
        /// </summary>
        static bool Still(Quaternion turn) => Vector3.forward == turn * Vector3.forward && Vector3.up == turn * Vector3.up;

        [Fact] // J-C-27
        public void PhysicsCarDrivesOnceStartedAndTurnsTowardTheClickedFieldPoint()
        {
            Start("PhysicsCar");
            var car = Go("Car").transform;
            // Before StartCar the car stays at its rest position however long time runs.
            Player.Run(0.5f);
            Assert.True(new Vector3(0f, 0.5f, 0f) == car.position);
            User.Click("StartCar");
            // At about 2 units a second along z, half a second moves the car between 1 and 1.2.
            Player.Run(0.5f);
            Assert.InRange(car.position.z, 2f * 0.5f, 2f * 0.6f);
            // Clicking the car selects it, which shows as a yellow body.
            User.Click("Car");
            Assert.Equal(Color.yellow, Find<PhysicsCar>().carBodyMaterial.color);
            // Clicking the field then turns the car at about 45 degrees a second, so after 0.5 s
            // its yaw is near 22.5, within 1.
            User.Click("Field");
            Player.Run(0.5f);
            Near(45f * 0.5f, car.eulerAngles.y, 1f);
            // Two seconds later the car should face the field point (4.88, 0.5, 4.88) to within 20
            // degrees.
            Player.Run(2f);
            Assert.InRange(Vector3.Angle(car.forward, new Vector3(4.88f, 0.5f, 4.88f) - car.position), 0f, 20f);
        }

        [Fact] // J-C-27
        public void TheCarTurnsOnlyToAFieldPointClickedOrToItsRandomTarget()
        {
            Start("PhysicsCar");
            var car = Go("Car").transform;
            User.Click("StartCar");
            User.Drag("Car", 150f, 0f); // picks the car, then passes over the field with no click there
            // No click landed on the field, so the yaw must stay exactly 0.
            Player.Run(1f);
            Assert.Equal(0f, car.eulerAngles.y);
            Find<PhysicsCar>().UpdateDirectionRandomly(); // 2 to 5 ahead on x and z: a right turn
            Player.Run(0.5f);
            // A target ahead and to the right gives a positive yaw between 5 and 70 after half a
            // second.
            Assert.InRange(car.eulerAngles.y, 5f, 70f);
        }

        [Fact] // J-E-34
        public void ARotatorGoneWithItsSceneNoLongerListensToTheCar()
        {
            Start("ObjectRotatorAuto");
            var old = Find<ObjectRotatorAuto>();
            // Reloading the scene removes the first rotator. Its handler must then be gone from
            // the static OnCarStarted delegate, or the event would still call into the removed
            // instance.
            UnityEngine.SceneManagement.SceneManager.LoadScene("ObjectRotatorAuto");
            Player.Step();
            Assert.DoesNotContain(PhysicsCar.OnCarStarted.GetInvocationList(), d => ReferenceEquals(d.Target, old));
        }

        [Fact] // J-E-34
        public void ObjectRotatorAutoSpinsWhileTheCarRunsAboutTheAxisOfItsTurn()
        {
            Start("ObjectRotatorAuto");
            var wheel = Go("Wheel").transform;
            // Before the car starts, the wheel must not turn at all.
            Assert.True(Still(Turn(wheel, 0.5f)));
            User.Click("StartCar");
            // Driving straight, the wheel rolls about its local x axis. Right stays fixed while up
            // sweeps about 100 degrees a second, about 30 over 0.3 s.
            var roll = Turn(wheel, 0.3f);
            Assert.True(Vector3.right == roll * Vector3.right);
            Near(100f * 0.3f, Vector3.Angle(Vector3.up, roll * Vector3.up), 2f);
            // After the car is steered by a field click, the wheel instead spins about local up at
            // the same rate, with forward swinging toward +x.
            User.Click("Car");
            User.Click("Field");
            var spin = Turn(wheel, 0.3f);
            Assert.True(Vector3.up == spin * Vector3.up);
            Near(100f * 0.3f, Vector3.Angle(Vector3.forward, spin * Vector3.forward), 2f);
            Assert.True((spin * Vector3.forward).x > 0f);
            // StopCar must stop all rotation.
            User.Click("StopCar");
            Assert.True(Still(Turn(wheel, 0.3f)));
        }

        [Fact] // J-C-28
        public void StrikingAForkSetsTheMatchingForkVibratingTwoSecondsLater()
        {
            Start("ClickToStrike");
            TuningFork source = Go("SourceFork").GetComponent<TuningFork>(), listening = Go("ListeningFork").GetComponent<TuningFork>();
            // The struck fork vibrates at once.
            User.Click("SourceFork");
            Assert.True(source.IsVibrating());
            // The listening fork, tuned the same, starts only between 1.9 and 2.1 s after the
            // strike.
            Player.Run(1.9f);
            Assert.False(listening.IsVibrating());
            Player.Run(0.2f);
            Assert.True(listening.IsVibrating());
        }

        [Fact] // J-C-28
        public void AForkOfAnotherFrequencyStaysStill()
        {
            // Retuning the listener to 512 in setup makes the two frequencies differ. Three
            // seconds is well past the two-second delay.
            Start("ClickToStrike", () => Go("ListeningFork").GetComponent<TuningFork>().frequency = 512f);
            User.Click("SourceFork");
            Player.Run(3f);
            Assert.False(Go("ListeningFork").GetComponent<TuningFork>().IsVibrating());
        }

        [Fact] // J-C-29
        public void TheBallAndTheSpringsFollowTheWaveLine()
        {
            Start("BallFollowWave");
            Player.Run(1f);
            var w = Find<TransverseWaveEdge>();
            // Recomputes the wave height from the component's own fields at the current Time.time:
            // y = amplitude·sin((x + t·speed)·frequency).
            float Wave(float x) => w.amplitude * Mathf.Sin((x + Time.time * w.speed) * w.frequency);
            var line = w.GetComponent<LineRenderer>();
            Assert.Equal(w.pointCount, line.positionCount);
            // Checks the first, a middle and the point at index 99. Point i sits at x =
            // i·waveLength/99 and on the wave's height there.
            foreach (int i in new[] { 0, 37, 99 })
            {
                var p = line.GetPosition(i);
                Near(i * w.waveLength / 99f, p.x);
                Near(Wave(p.x), p.y);
            }
            // The ball has moved past x = 1.5 and rides 0.5 above the wave at its own x.
            var ball = Go("Ball").transform.position;
            Assert.True(ball.x > 1.5f);
            Near(Wave(ball.x) + 0.5f, ball.y);
            // Spring 3 stands at the x of line point 15. It starts at y = -3, and its point at
            // index 11 meets the wave there.
            var spring = Go("ZigZagSpring_3").GetComponent<LineRenderer>();
            float sx = 15f * w.waveLength / 99f;
            Assert.True(new Vector3(sx, -3f, 0f) == spring.GetPosition(0));
            Assert.True(new Vector3(sx, Wave(sx), 0f) == spring.GetPosition(11));
        }

        [Fact] // J-C-30
        public void XRayScreenDimsAsDenserOrThickerObjectsAndTheShieldEnterTheBeam()
        {
            Start("XRayController");
            float Screen() => Colour("FluorescentScreen").r;
            // The screen's red channel is e to the minus total attenuation, 0.4 + 0.55 at start,
            // so e^-0.95 ≈ 0.387.
            Near(Mathf.Exp(-0.2f * 2f - 0.55f), Screen());
            Near(Mathf.Exp(-0.2f * 2f), Colour("Bone").r);
            var bone = Go("Bone").GetComponent<TestObjectXRay>();
            // Doubling the bone's thickness to 2 doubles its term from 0.55 to 1.1.
            bone.thickness = 2f;
            Player.Step();
            Near(Mathf.Exp(-0.4f - 1.1f), Screen());
            // Switching the block to metal raises that term to 18.8 at the same thickness.
            bone.objectType = ObjectType.Metal;
            Player.Step();
            Near(Mathf.Exp(-0.4f - 18.8f), Screen());
            // The shield slab multiplies in a further e^-57. Flesh's red then falls to the order
            // of e^-57, hence the 1e-20 tolerance.
            Find<XRayController>().shieldingOn = true;
            Player.Step();
            Assert.True(Go("ShieldingSlab").activeSelf);
            Near(Mathf.Exp(-57f) * Mathf.Exp(-0.4f - 18.8f), Screen());
            Near(0f, Colour("Flesh").r, 1e-20f);
        }

        [Fact] // J-C-30
        public void XRayBeamStopsAndStartsOnSpaceAndABlockOutOfTheBeamLetsItThrough()
        {
            Start("XRayController");
            var c = Find<XRayController>();
            // Space turns off both the cone and the electron beam.
            User.Key(KeyCode.Space);
            Assert.False(c.xrayCone.activeSelf);
            Assert.False(c.electronBeam.isPlaying);
            // With the beam off, the screen keeps its last value even after the bone is hidden.
            Go("Bone").SetActive(false);
            Player.Step();
            Near(Mathf.Exp(-0.4f - 0.55f), Colour("FluorescentScreen").r);
            // Turning the beam back on recomputes the screen without the bone's 0.55 term, giving
            // e^-0.4.
            User.Key(KeyCode.Space);
            Assert.True(c.xrayCone.activeSelf);
            Near(Mathf.Exp(-0.4f), Colour("FluorescentScreen").r);
        }

        [Fact] // J-C-31
        public void XRaySimulationDrawsTheSpectrumAndExposesTheDetectorThroughTheMaterials()
        {
            Start("XRaySimulation");
            var sim = Find<XRaySimulation>();
            // Spectrum point 74 is the peak at 59.2 on a 0..80 axis mapped onto -5..5, so x =
            // 59.2/80·10 − 5 = 2.4. The y value is (80−59.2)/59.2 ≈ 0.351 plus 2·e^-0.02 ≈ 1.96,
            // about 2.31.
            var peak = sim.xRaySpectrum.spectrumLine.GetPosition(74);
            Near(59.2f / 80f * 10f - 5f, peak.x);
            Near((80f - 59.2f) / 59.2f + 2f * Mathf.Exp(-0.01f / 0.5f), peak.y, 0.01f);
            // Starting the simulation enables the beam and sets the electron speed to 40. Flesh's
            // opacity becomes 1 − e^-0.4 ≈ 0.33.
            User.Click("SimulationButton");
            Assert.True(sim.xRayTube.xRayBeam.enabled);
            Assert.Equal(40f, sim.xRayTube.electronBeam.main.startSpeed.constant);
            Near(1f - Mathf.Exp(-0.4f), Colour("Flesh").a);
            Player.Run(0.2f);
            // After 0.2 s the detector's corner pixel must read near the transmitted fraction
            // e^-0.95 ≈ 0.387, within ±10% plus 0.005.
            float open = sim.detectorTexture.GetPixel(0, 0).r, through = Mathf.Exp(-0.4f - 0.55f);
            Assert.InRange(open, 0.9f * through - 0.005f, 1.1f * through + 0.005f);
            // The shielding's opacity is 1 − e^-5.7 ≈ 0.997, and the detector then reads at most
            // 0.01.
            User.Click("ShieldingButton");
            Near(1f - Mathf.Exp(-5.7f), Colour("Shielding").a);
            Player.Run(0.2f);
            Assert.InRange(sim.detectorTexture.GetPixel(0, 0).r, 0f, 0.01f);
            // Stopping the simulation disables the beam and restores flesh to opaque white.
            User.Click("SimulationButton");
            Assert.False(sim.xRayTube.xRayBeam.enabled);
            Assert.Equal(Color.white, Colour("Flesh"));
        }

        [Fact] // J-C-7
        public void KeplerShowsOnlyTheSubsectionOfTheClickedSubmenuButton()
        {
            Start("KeplerSubsectionController");
            var kepler = Go("KeplerSubsectionController").transform;
            // Each submenu click activates its own subsection and deactivates the one shown
            // before. Transform.Find looks among the controller's direct children.
            User.Click("SubmenuButton3");
            Assert.False(kepler.Find("Subsection1").gameObject.activeSelf);
            Assert.True(kepler.Find("Subsection3").gameObject.activeSelf);
            User.Click("SubmenuButton2");
            Assert.False(kepler.Find("Subsection3").gameObject.activeSelf);
            Assert.True(kepler.Find("Subsection2").gameObject.activeSelf);
        }

        [Fact] // J-C-34
        public void PhysicsUtilsConvertsDigitsSpeedsAndRanges()
        {
            // Digit conversion swaps only the digits and keeps the sign and decimal point. 36
            // converts to 10 m/s, which is 36/3.6. Normalize maps 15 within 10..30 to (15−10)/20 =
            // 0.25.
            Assert.Equal("-১২.৫০", PhysicsUtils.GetEnToBnNum("-12.50"));
            Assert.Equal("+3.9", PhysicsUtils.GetBnToEnNum("+৩.৯"));
            Near(10f, PhysicsUtils.GetVelocityInMeterPerSecond(36f));
            Near(0.25f, PhysicsUtils.Normalize(15f, 10f, 30f));
        }

        [Fact] // J-C-35
        public void GoalTellsWhetherAPointIsWithinItsMouth()
        {
            Start("Goal", () =>
            {
                // Loose corner transforms at z = 0 outline a goal mouth 6 wide and 2 high.
                Transform Corner(float x, float y)
                {
                    var t = new GameObject("corner").transform;
                    t.position = new Vector3(x, y, 0f);
                    return t;
                }
                // Set fills the private _goalMouth field by name before the goal starts.
                Set(Find<Goal>(), "_goalMouth", new GoalMouth
                    { _pointBottomLeft = Corner(-3f, 0f), _pointBottomRight = Corner(3f, 0f), _pointTopLeft = Corner(-3f, 2f), _pointTopRight = Corner(3f, 2f) });
            });
            // The check is a private instance method, so it is fetched with NonPublic binding. If
            // it is renamed, GetMethod returns null and the calls below throw.
            var within = typeof(Goal).GetMethod("IsPositionWithinGoalMouthFrustrum", BindingFlags.Instance | BindingFlags.NonPublic);
            bool In(float x, float y, float z) => (bool)within.Invoke(Find<Goal>(), new object[] { new Vector3(x, y, z) });
            // A point inside the rectangle passes even 5 units out along z. Points past the right
            // edge or above the top fail.
            Assert.True(In(1f, 1f, 5f));
            Assert.False(In(4f, 1f, 0f));
            Assert.False(In(0f, 2.5f, 0f));
        }
    }
}
