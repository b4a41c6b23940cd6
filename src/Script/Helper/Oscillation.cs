using UnityEngine;

namespace Script.Helper
{
    /// <summary>
    /// The formulas of oscillation that the chapter's simulations share: a spring's angular frequency, a pendulum's period
    /// and swing, and where a pendulum's bob hangs.
    /// </summary>
    public static class Oscillation
    {
        /// <summary>ω = √(k/m) of a mass m on a spring of constant k.</summary>
        public static float AngularFrequency(float k, float m) => Mathf.Sqrt(k / m);

        /// <summary>T = 2π√(L/g) of a simple pendulum of effective length L.</summary>
        public static float PendulumPeriod(float length, float g) => 2f * Mathf.PI * Mathf.Sqrt(length / g);

        /// <summary>One step of a swing, θ'' = −(g/L)·sin θ − damping·θ', the speed updated first so the swing keeps its
        /// energy when there is no damping.</summary>
        public static void Swing(ref float angle, ref float speed, float length, float g, float damping, float dt)
        {
            speed += (-(g / length) * Mathf.Sin(angle) - damping * speed) * dt;
            angle += speed * dt;
        }

        /// <summary>The bob's place below the pivot, at the length and the angle (radians) from the vertical.</summary>
        public static Vector3 Bob(float length, float angle) =>
            new Vector3(length * Mathf.Sin(angle), -length * Mathf.Cos(angle), 0f);
    }
}
