/*
 * A Timeline clip asset that builds a TimelineEventBehaviour playable from its serialized template
 * and hands it the GameObject its track is bound to.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Selrarel.TimelineEvents
{
    [System.Serializable]
    public class TimelineEventClip : PlayableAsset, ITimelineClipAsset
    {
        public TimelineEventBehaviour template = new TimelineEventBehaviour ();
        public GameObject TrackTargetObject { get; set; }

        public ClipCaps clipCaps
        {
            // None: the clip does not blend, loop, extrapolate or change speed.
            get { return ClipCaps.None; }
        }

        public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimelineEventBehaviour>.Create (graph, template);
            playable.GetBehaviour().TargetObject = TrackTargetObject;
            return playable;
        }
    }
}
