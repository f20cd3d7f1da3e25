/*
 * Declares a Timeline track that holds event clips and binds to a GameObject. When the graph is
 * built it reads that binding from the owner's PlayableDirector and stores it on each clip for its
 * playable to use.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Selrarel.TimelineEvents
{
    [TrackColor(0.4448276f, 0.0f, 1.0f)]
    [TrackClipType(typeof(TimelineEventClip))]
    [TrackBindingType(typeof(GameObject))]
    public class TimelineEventTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var director = go.GetComponent<PlayableDirector>();
            GameObject trackTarget = director.GetGenericBinding (this) as GameObject;

            foreach (var clip in GetClips())
            {
                TimelineEventClip newClip = clip.asset as TimelineEventClip;
                // Clips of other types or an unbound track are skipped, so such a clip keeps any
                // target set earlier.
                if (newClip && trackTarget)
                {
                    newClip.TrackTargetObject = trackTarget;
                }
            }
            return ScriptPlayable<TimelineEventMixerBehaviour>.Create(graph, inputCount);
        }
    }
}
