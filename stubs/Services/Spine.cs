// Stand-in for the Spine runtime (Spine.Unity), a renderer: it keeps the animation last set.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        public string m_current;

        public void ClearTracks() { m_current = null; }
        public void SetAnimation(int trackIndex, string animationName, bool loop) { m_current = animationName; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public AnimationState state = new AnimationState();

        public string AnimationName { get { return state.m_current; } }
    }
}
