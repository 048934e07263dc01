using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModelXbox
{
    /// <summary>
    /// What a skinned model carries in its Tag: its animation clips by name, and the skeleton a
    /// pose is built on. The three bone lists are indexed alike, one entry a bone, parents first.
    /// </summary>
    public class SkinningData
    {
        public Dictionary<string, AnimationClip> AnimationClips;
        /// <summary>Each bone's transform relative to its parent when no clip moves it.</summary>
        public List<Matrix> BindPose;
        /// <summary>Takes a vertex from model space into each bone's own space.</summary>
        public List<Matrix> InverseBindPose;
        /// <summary>Each bone's parent index; the root's entry is -1.</summary>
        public List<int> SkeletonHierarchy;

        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose,
            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            AnimationClips = animationClips;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }
    }
}
