// Stand-in of Unity's Animator, ParticleSystem and QualitySettings, for running this project without Unity: they keep
// their state (state time, parameters, playing, settings) and move or draw nothing.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;

        public int fullPathHash => hash;
        /// <summary>Time in the state in loops of it: 0.5 is halfway through the first loop, 1.5 halfway through the second.</summary>
        public float normalizedTime => time;
    }

    /// <summary>
    /// Plays one layer. Its controller is art, so every state here lasts 1 s and loops; the current state's time
    /// advances after each frame's Update by deltaTime times speed while the animator is active and enabled.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [System.NonSerialized] AnimatorStateInfo state;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        static Animator() => Player.Updating += () => { foreach (var a in World.Find<Animator>(false)) if (a.enabled) a.state.time += Time.deltaTime * a.speed; };

        public float speed { get; set; } = 1f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;

        /// <summary>Goes to the state at the normalized time; with no time given it keeps the time if the state is already playing, else starts at 0.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = state.hash == stateNameHash ? state.time : 0f;
            state = new AnimatorStateInfo { hash = stateNameHash, time = normalizedTime };
        }

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    /// <summary>Emits nothing; it keeps whether it plays (from the start, as playOnAwake does) and its main settings.</summary>
    public sealed class ParticleSystem : Component
    {
        bool playing = true;
        float startSpeed = 5f;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);

        /// <summary>Plays this system and the ones under it, as Unity's Play(withChildren: true) does.</summary>
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }

        /// <summary>A view of the system's settings: setting through a copy changes the system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSpeed { get => system.startSpeed; set => system.startSpeed = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }
    }

    public enum ShadowQuality { Disable = 0, All = 2 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1 }

    /// <summary>The quality settings, kept; a world reset puts back the defaults of a high quality level.</summary>
    public static class QualitySettings
    {
        static QualitySettings() { Defaults(); World.Resetting += Defaults; }

        static void Defaults()
        {
            shadows = ShadowQuality.All;
            antiAliasing = 2;
            anisotropicFiltering = AnisotropicFiltering.Enable;
            globalTextureMipmapLimit = 0;
            vSyncCount = 1;
        }

        public static ShadowQuality shadows { get; set; }
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static int globalTextureMipmapLimit { get; set; }
        public static int vSyncCount { get; set; }
    }
}
