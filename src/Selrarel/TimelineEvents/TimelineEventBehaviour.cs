using UnityEngine;
using UnityEngine.Playables;

namespace Selrarel.TimelineEvents
{
    /// <summary>
    /// Calls MethodName on the track's bound object when its clip starts playing.
    /// </summary>
    [System.Serializable]
    public class TimelineEventBehaviour : PlayableBehaviour
    {
        public string MethodName;

        /// <summary>
        /// Set by TimelineEventClip from the track's binding.
        /// </summary>
        public GameObject TargetObject { get; set; }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            if (TargetObject)
            {
                TargetObject.SendMessage(MethodName);
            }
        }
    }
}
