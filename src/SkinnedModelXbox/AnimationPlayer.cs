using System;
using Microsoft.Xna.Framework;

namespace SkinnedModelXbox
{
    /// <summary>
    /// Plays one clip of a SkinningData at a time and keeps the pose it gives: worldTransforms for
    /// each bone with the root transform applied, and skinTransforms for the shader's Bones. A clip
    /// either loops forever or stops on its last frame and raises hasFinishedAnimating.
    /// </summary>
    public class AnimationPlayer
    {
        /// <summary>Set before StartClip; StartClip and ResetClip keep it.</summary>
        public bool shouldLoopAnimation;
        /// <summary>
        /// True from the Update in which a non-looping clip reaches its end, until ResetClip or
        /// StartClip.
        /// </summary>
        public bool hasFinishedAnimating;
        /// <summary>
        /// The clip's frame number counted from its start: how many sampled times past the first
        /// the clip has reached, read from the keyframe times themselves.
        /// </summary>
        public int actualKeyframe;
        public Matrix[] worldTransforms;
        public Matrix[] skinTransforms;

        SkinningData skinningData;
        Matrix[] boneTransforms;
        AnimationClip currentClip;
        TimeSpan currentTime, frameTime;
        int nextKeyframe;

        public AnimationPlayer(SkinningData data)
        {
            skinningData = data;
            boneTransforms = new Matrix[data.BindPose.Count];
            worldTransforms = new Matrix[data.BindPose.Count];
            skinTransforms = new Matrix[data.BindPose.Count];
        }

        public void StartClip(AnimationClip clip)
        {
            currentClip = clip;
            ResetClip();
        }

        /// <summary>Plays the current clip again from time 0, keeping the clip and the loop flag.</summary>
        public void ResetClip()
        {
            hasFinishedAnimating = false;
            rewind();
        }

        void rewind()
        {
            currentTime = frameTime = TimeSpan.Zero;
            actualKeyframe = 0;
            nextKeyframe = 0;
            skinningData.BindPose.CopyTo(boneTransforms);
        }

        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform)
        {
            updateBoneTransforms(relativeToCurrentTime ? currentTime + time : time);

            worldTransforms[0] = boneTransforms[0] * rootTransform;
            for (int bone = 1; bone < worldTransforms.Length; bone++)
                worldTransforms[bone] = boneTransforms[bone] * worldTransforms[skinningData.SkeletonHierarchy[bone]];

            for (int bone = 0; bone < skinTransforms.Length; bone++)
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
        }

        void updateBoneTransforms(TimeSpan time)
        {
            if (time >= currentClip.Duration)
            {
                if (shouldLoopAnimation)
                {
                    time = TimeSpan.FromTicks(time.Ticks % currentClip.Duration.Ticks);
                }
                else
                {
                    time = currentClip.Duration;
                    hasFinishedAnimating = true;
                }
            }
            // A wrapped loop starts its walk through the keyframes over from the first.
            if (time < currentTime)
                rewind();
            currentTime = time;

            while (nextKeyframe < currentClip.Keyframes.Count && currentClip.Keyframes[nextKeyframe].Time <= currentTime)
            {
                Keyframe keyframe = currentClip.Keyframes[nextKeyframe++];
                if (keyframe.Time > frameTime)
                {
                    frameTime = keyframe.Time;
                    actualKeyframe++;
                }
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
        }
    }
}
