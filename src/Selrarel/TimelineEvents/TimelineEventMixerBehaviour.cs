/*
 * An empty behaviour the event track creates as its mixer; it adds no per-frame logic.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Selrarel.TimelineEvents
{
    public class TimelineEventMixerBehaviour : PlayableBehaviour
    {
    }
}
