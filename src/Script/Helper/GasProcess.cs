using UnityEngine;

namespace Script.Helper
{
    /// <summary>The four processes of an ideal gas that the thermodynamics chapter shows.</summary>
    public enum GasProcessKind { Isothermal, Adiabatic, Isochoric, Isobaric }

    /// <summary>
    /// One process of n moles of an ideal gas (molar heat ratio γ, so Cv = R/(γ−1)) from the state (V1, T1) to (V2, T2),
    /// followed by a fraction s from 0 to 1. The volume moves evenly (the temperature, at constant volume); the temperature
    /// follows the process: constant, T·V^(γ−1) constant, or T/V constant. The heat taken in, the work done by the gas and
    /// the change of internal energy each come from the process's own formula, so that Q = ΔU + W is the first law's.
    /// </summary>
    public readonly struct GasProcess
    {
        private const float R = 8.314f;

        private readonly GasProcessKind kind;
        private readonly float moles, gamma, v1, t1, v2;
        /// <summary>The temperature at the end.</summary>
        public readonly float t2;

        /// <summary>A process from (v1, t1) to the volume v2 (the temperature t2 at constant volume).</summary>
        public GasProcess(GasProcessKind kind, float moles, float gamma, float v1, float t1, float v2, float t2 = 0f)
        {
            this.kind = kind;
            this.moles = moles;
            this.gamma = gamma;
            this.v1 = v1;
            this.t1 = t1;
            this.v2 = kind == GasProcessKind.Isochoric ? v1 : v2;
            this.t2 = kind == GasProcessKind.Isothermal ? t1
                : kind == GasProcessKind.Adiabatic ? AdiabaticTemperature(t1, v1, v2, gamma)
                : kind == GasProcessKind.Isobaric ? t1 * v2 / v1
                : t2;
        }

        /// <summary>T·V^(γ−1) = const: the temperature at v2 after an adiabatic change from (v1, t1).</summary>
        private static float AdiabaticTemperature(float t1, float v1, float v2, float gamma) => t1 * Mathf.Pow(v1 / v2, gamma - 1f);

        /// <summary>p = nRT/V.</summary>
        public static float Pressure(float moles, float t, float v) => moles * R * t / v;

        /// <summary>Cv = R/(γ−1).</summary>
        private float MolarHeatAtConstantVolume => R / (gamma - 1f);

        public float Volume(float s) => v1 + (v2 - v1) * Mathf.Clamp01(s);

        public float Temperature(float s)
        {
            float v = Volume(s);
            switch (kind)
            {
                case GasProcessKind.Isothermal: return t1;
                case GasProcessKind.Adiabatic: return AdiabaticTemperature(t1, v1, v, gamma);
                case GasProcessKind.Isobaric: return t1 * v / v1;
                default: return t1 + (t2 - t1) * Mathf.Clamp01(s);
            }
        }

        public float PressureAt(float s) => Pressure(moles, Temperature(s), Volume(s));

        /// <summary>ΔU = nCvΔT so far.</summary>
        public float InternalEnergyChange(float s) => moles * MolarHeatAtConstantVolume * (Temperature(s) - t1);

        /// <summary>The work done by the gas so far: nRT ln(V/V1), (p1V1 − pV)/(γ−1), none, or p1(V − V1).</summary>
        public float Work(float s)
        {
            float v = Volume(s);
            switch (kind)
            {
                case GasProcessKind.Isothermal: return moles * R * t1 * Mathf.Log(v / v1);
                case GasProcessKind.Adiabatic: return (Pressure(moles, t1, v1) * v1 - PressureAt(s) * v) / (gamma - 1f);
                case GasProcessKind.Isobaric: return Pressure(moles, t1, v1) * (v - v1);
                default: return 0f;
            }
        }

        /// <summary>The heat taken in so far: nRT ln(V/V1), none, nCvΔT or nCpΔT.</summary>
        public float Heat(float s)
        {
            float dt = Temperature(s) - t1;
            switch (kind)
            {
                case GasProcessKind.Isothermal: return moles * R * t1 * Mathf.Log(Volume(s) / v1);
                case GasProcessKind.Adiabatic: return 0f;
                case GasProcessKind.Isochoric: return moles * MolarHeatAtConstantVolume * dt;
                default: return moles * (MolarHeatAtConstantVolume + R) * dt;
            }
        }
    }
}
