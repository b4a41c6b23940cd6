// Stand-in of Unity's PlayableDirector (UnityEngine.Playables) and of the Timeline package's TimelineAsset
// (UnityEngine.Timeline), for running this project without Unity: a director keeps its state and time and
// animates nothing.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }

    /// <summary>What a director plays. Its content is art; only its duration is read.</summary>
    public abstract class PlayableAsset : ScriptableObject
    {
        /// <summary>Seconds the asset lasts.</summary>
        public virtual double duration => 0;
    }

    /// <summary>
    /// Plays its playableAsset with game time: while playing on an active object and enabled, time advances by
    /// Time.deltaTime after the scripts' Update. At the end (time reaching duration) the director stops, as with
    /// the wrap mode None: time goes back to 0, the state becomes Paused and stopped is raised. Play without an
    /// asset does nothing. Evaluate shows the current time, which here draws nothing.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
        static PlayableDirector() => Player.Updating += AdvanceAll;

        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; } = PlayState.Paused;
        public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            if (playableAsset != null) state = PlayState.Playing;
        }

        public void Pause() => state = PlayState.Paused;

        public void Evaluate() { }

        static void AdvanceAll()
        {
            foreach (var director in World.Find<PlayableDirector>(false).ToList())
                if (director.enabled && director.state == PlayState.Playing) director.Advance(Time.deltaTime);
        }

        void Advance(float deltaTime)
        {
            time += deltaTime;
            if (time < duration) return;
            time = 0;
            state = PlayState.Paused;
            stopped?.Invoke(this);
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    /// <summary>A timeline. Its tracks and clips are art, so it lasts its fixed duration (as with the fixed-length duration mode).</summary>
    public class TimelineAsset : PlayableAsset
    {
        public double fixedDuration { get; set; }
        public override double duration => fixedDuration;
    }
}
