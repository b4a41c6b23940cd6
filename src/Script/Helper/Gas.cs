using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Script.Helper
{
    /// <summary>
    /// The formulas of gases that the chapter's simulations share: the ideal gas equation pV = nRT and the molecules' root
    /// mean square speed.
    /// </summary>
    public static class Gas
    {
        /// <summary>The molar gas constant, J/(mol·K).</summary>
        public const float R = 8.314f;
        public const float StandardTemperature = 273.15f;
        public const float StandardPressure = 101325f;

        /// <summary>p = nRT/V, in pascal for the volume in cubic metres.</summary>
        public static float Pressure(float moles, float temperature, float volume) => moles * R * temperature / volume;

        /// <summary>c_rms = √(3RT/M), in m/s for the molar mass in kg/mol.</summary>
        public static float RmsSpeed(float temperature, float molarMass) => Mathf.Sqrt(3f * R * temperature / molarMass);
    }

    /// <summary>
    /// Molecules of an ideal gas in a box that spans from its holder's origin to Size: each flies straight at its own velocity
    /// and bounces elastically off the walls, never off another (their size is negligible). Their velocities are drawn from
    /// the Maxwell–Boltzmann spread, each component normal, and scaled so that their root mean square speed is the one asked
    /// for. The box adds up the momentum per unit mass that the walls take (2|v| a hit), from which the gas's pressure follows.
    /// </summary>
    public class MoleculeBox
    {
        private readonly Transform[] molecules;
        private readonly Vector3[] velocities, startPositions, startVelocities;
        private float impulse, time;

        public Vector3 Size { get; set; }
        public IEnumerable<Vector3> Velocities => velocities;

        public MoleculeBox(Transform holder, GameObject moleculePrefab, int count, Vector3 size, float rmsSpeed, int seed)
        {
            var random = new System.Random(seed);
            float Uniform() => (float)random.NextDouble();
            float Normal() => Mathf.Sqrt(-2f * (float)Math.Log(1.0 - random.NextDouble())) * Mathf.Cos(2f * Mathf.PI * Uniform());
            Size = size;
            molecules = new Transform[count];
            velocities = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                molecules[i] = Object.Instantiate(moleculePrefab, holder).transform;
                molecules[i].localPosition = Vector3.Scale(size, new Vector3(Uniform(), Uniform(), Uniform()));
                velocities[i] = new Vector3(Normal(), Normal(), Normal());
            }
            float scale = count == 0 ? 0f : rmsSpeed / Mathf.Sqrt(MeanSquareSpeed);
            for (int i = 0; i < count; i++) velocities[i] *= scale;
            startPositions = molecules.Select(m => m.localPosition).ToArray();
            startVelocities = velocities.ToArray();
        }

        /// <summary>c̄² = Σc²/N.</summary>
        public float MeanSquareSpeed => velocities.Average(v => v.sqrMagnitude);

        /// <summary>The pressure of molecules of that mass: the momentum the walls took per second per unit of their area.</summary>
        public float Pressure(float moleculeMass) =>
            time > 0f ? moleculeMass * impulse / (time * 2f * (Size.x * Size.y + Size.y * Size.z + Size.z * Size.x)) : 0f;

        /// <summary>The box's volume, in cubic units.</summary>
        public float Volume => Size.x * Size.y * Size.z;

        public void Step(float dt)
        {
            time += dt;
            for (int i = 0; i < molecules.Length; i++)
            {
                Vector3 p = molecules[i].localPosition + velocities[i] * dt, v = velocities[i];
                impulse += Bounce(ref p.x, ref v.x, Size.x) + Bounce(ref p.y, ref v.y, Size.y) + Bounce(ref p.z, ref v.z, Size.z);
                molecules[i].localPosition = p;
                velocities[i] = v;
            }
        }

        /// <summary>Multiplies every speed by the factor, as a change of temperature T to T·factor² does.</summary>
        public void ScaleSpeeds(float factor)
        {
            for (int i = 0; i < velocities.Length; i++) velocities[i] *= factor;
        }

        /// <summary>Puts the molecules back where and as they started, and starts the wall count over.</summary>
        public void Restart()
        {
            for (int i = 0; i < molecules.Length; i++)
            {
                molecules[i].localPosition = startPositions[i];
                velocities[i] = startVelocities[i];
            }
            impulse = time = 0f;
        }

        /// <summary>Reflects a coordinate that left 0..size off the wall it crossed (kept inside when the box shrank past it);
        /// gives the momentum per unit mass the wall took.</summary>
        private static float Bounce(ref float p, ref float v, float size)
        {
            if (p < 0f)
            {
                p = Mathf.Min(-p, size);
                if (v >= 0f) return 0f;
            }
            else if (p > size)
            {
                p = Mathf.Max(2f * size - p, 0f);
                if (v <= 0f) return 0f;
            }
            else return 0f;
            v = -v;
            return 2f * Mathf.Abs(v);
        }
    }
}
