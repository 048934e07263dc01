using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModelXbox
{
    /// <summary>
    /// One animation: its length and its keyframes, sorted by time. The clips are sampled at a
    /// fixed rate, so every sampled time holds one keyframe for each bone it moves.
    /// </summary>
    public class AnimationClip
    {
        public TimeSpan Duration;
        public List<Keyframe> Keyframes;

        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }
    }

    /// <summary>A bone's transform, relative to its parent, from a given time in a clip on.</summary>
    public class Keyframe
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;

        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }
    }
}
