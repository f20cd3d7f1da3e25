// Stand-in for Unity's Playables and Timeline: a PlayableDirector plays a TimelineAsset of tracks
// and clips in scaled time; Play asks each track for its mixer and each clip asset for its
// playable, and a clip's behaviour hears OnBehaviourPlay and OnBehaviourPause as time enters and
// leaves it. Nothing is animated or blended.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public struct FrameData { }

    public interface IPlayableBehaviour { }

    public class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        internal PlayableBehaviour Copy() => (PlayableBehaviour)MemberwiseClone();
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
        public static Playable Null => new Playable();
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;

        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) =>
            new ScriptPlayable<T> { behaviour = template is PlayableBehaviour b ? (T)(object)b.Copy() : new T() };

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T> { behaviour = new T() };

        public T GetBehaviour() => behaviour;

        public static implicit operator Playable(ScriptPlayable<T> p) =>
            new Playable { behaviour = p.behaviour as PlayableBehaviour };
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableDirector : Behaviour
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        List<(Timeline.TimelineClip clip, Playable playable, bool on)> clips = new List<(Timeline.TimelineClip, Playable, bool)>();
        bool playing, registered;

        public PlayableAsset playableAsset;
        public double time;
        /// <summary>Host side: true while the director plays and is not paused.</summary>
        public bool isPlaying => playing;

        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;
        public Object GetGenericBinding(Object key) => bindings.TryGetValue(key, out var v) ? v : null;

        public void Play()
        {
            var graph = new PlayableGraph { director = this };
            clips.Clear();
            foreach (var track in ((Timeline.TimelineAsset)playableAsset).GetOutputTracks())
            {
                track.CreateTrackMixer(graph, gameObject, track.GetClips().Count());
                foreach (var clip in track.GetClips())
                    clips.Add((clip, ((PlayableAsset)clip.asset).CreatePlayable(graph, gameObject), false));
            }
            time = 0;
            playing = true;
            if (!registered)
            {
                registered = true;
                Engine.animated.Add(Advance);
            }
        }

        public void Pause() => playing = false;
        /// <summary>Goes on only with a director that Play started.</summary>
        public void Resume() => playing = registered;

        bool Advance()
        {
            if (!this) return false;
            if (!playing) return true;
            time += Time.deltaTime;
            double end = clips.Count == 0 ? 0 : clips.Max(c => c.clip.end);
            for (int i = 0; i < clips.Count; i++)
            {
                var (clip, playable, on) = clips[i];
                bool inside = time >= clip.start && time < clip.end && time <= end;
                clips[i] = (clip, playable, inside);
                if (inside && !on) playable.behaviour?.OnBehaviourPlay(playable, new FrameData());
                if (!inside && on) playable.behaviour?.OnBehaviourPause(playable, new FrameData());
            }
            if (time >= end)
            {
                time = end;
                playing = false;
            }
            return true;
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    [Flags]
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute { public TrackBindingTypeAttribute(Type type) { } }

    public class TimelineClip
    {
        public Object asset;
        public double start;
        public double duration;
        public double end => start + duration;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => clips;

        /// <summary>Host call: adds a clip with a new asset of type T.</summary>
        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = new T(), duration = 1 };
            clips.Add(clip);
            return clip;
        }

        /// <summary>
        /// This stub always returns Playable.Null, unlike Unity, whose default builds a mixer
        /// playable with inputCount inputs; Play here discards the result in any case.
        /// </summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Null;
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();
        public IEnumerable<TrackAsset> GetOutputTracks() => tracks;

        /// <summary>Host call: adds a track of type T.</summary>
        public T CreateTrack<T>() where T : TrackAsset, new()
        {
            var track = new T();
            tracks.Add(track);
            return track;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }
}
