/*
 * Tests AnimationPlayer on a two-bone clip built in memory, stepping it by the game's fixed tick
 * with relative updates so time adds up inside the player. It checks the frame counter, the pose
 * through the parent chain and root transform, a non-looping clip holding its end with the
 * finished flag until reset, and a looping clip wrapping. At frame n, bone 0's keyframe translates
 * it by n along X, so the pose's X shows the frame reached.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SkinnedModelXbox;
using Xunit;

namespace Hypotenuse.Tests
{
    public class AnimationPlayerTests
    {
        /// <summary>MonoGame's default fixed step, Game.TargetElapsedTime: 1/60 s in whole ticks.</summary>
        static readonly TimeSpan gameFrame = TimeSpan.FromTicks(166667);

        /// <summary>Two bones, the second a child of the first, sampled 30 times a second for one second.</summary>
        static SkinningData twoBoneData()
        {
            List<Keyframe> keyframes = new List<Keyframe>();
            for (int frame = 0; frame <= 30; frame++)
            {
                // Whole-tick integer division puts frame 1 at 333333 ticks, frame 10 at 3333333
                // and frame 30 exactly on the one-second Duration.
                TimeSpan time = TimeSpan.FromTicks(frame * TimeSpan.TicksPerSecond / 30);
                keyframes.Add(new Keyframe(0, time, Matrix.CreateTranslation(frame, 0, 0)));
                keyframes.Add(new Keyframe(1, time, Matrix.CreateTranslation(0, 1, 0)));
            }
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            clips["Take 001"] = new AnimationClip(TimeSpan.FromSeconds(1), keyframes);
            return new SkinningData(clips, new List<Matrix> { Matrix.Identity, Matrix.Identity },
                new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, -1, 0) }, new List<int> { -1, 0 });
        }

        static AnimationPlayer start(bool loop)
        {
            SkinningData data = twoBoneData();
            AnimationPlayer player = new AnimationPlayer(data);
            player.shouldLoopAnimation = loop;
            player.StartClip(data.AnimationClips["Take 001"]);
            return player;
        }

        static void play(AnimationPlayer player, int gameFrames, Matrix root)
        {
            for (int i = 0; i < gameFrames; i++)
                player.Update(gameFrame, true, root);
        }

        [Fact]
        public void FrameNumberCountsTheClipsSampledTimesAndThePoseFollowsTheRoot()
        {
            AnimationPlayer player = start(false);
            Assert.Equal(0, player.actualKeyframe);
            Assert.False(player.shouldLoopAnimation);

            Matrix root = Matrix.CreateTranslation(0, 0, 100);
            // Two ticks make 333334, just past frame 1; twenty make 3333340, past frame 10 but
            // short of frame 11 at 3666666.
            play(player, 2, root);
            Assert.Equal(1, player.actualKeyframe);
            play(player, 18, root);
            Assert.Equal(10, player.actualKeyframe);

            Assert.Equal(new Vector3(10, 0, 100), player.worldTransforms[0].Translation);
            // Bone 1 puts its (0,1,0) on top of bone 0's world transform, which already holds the
            // root's z of 100.
            Assert.Equal(new Vector3(10, 1, 100), player.worldTransforms[1].Translation);
            // The inverse bind pose takes the child's rest offset back out of its skin transform.
            Assert.Equal(new Vector3(10, 0, 100), player.skinTransforms[1].Translation);
        }

        [Fact]
        public void ANonLoopingClipHoldsItsLastFrameAndStaysFinishedUntilReset()
        {
            AnimationPlayer player = start(false);
            // 59 ticks make 9833353, still short of the 10000000-tick Duration.
            play(player, 59, Matrix.Identity);
            Assert.False(player.hasFinishedAnimating);

            // The 61st tick reaches 10166687, which is clamped to Duration, so frame 30 is applied
            // and the flag set.
            play(player, 2, Matrix.Identity);
            Assert.True(player.hasFinishedAnimating);
            Assert.Equal(30, player.actualKeyframe);

            // Later updates stay clamped at Duration and add no frames.
            play(player, 30, Matrix.Identity);
            Assert.True(player.hasFinishedAnimating);
            Assert.Equal(30, player.actualKeyframe);
            Assert.Equal(new Vector3(30, 0, 0), player.worldTransforms[0].Translation);

            player.ResetClip();
            Assert.False(player.hasFinishedAnimating);
            Assert.Equal(0, player.actualKeyframe);
            Assert.False(player.shouldLoopAnimation);
            // After the reset time restarts at zero: 666668 ticks pass frame 2 at 666666.
            play(player, 4, Matrix.Identity);
            Assert.Equal(2, player.actualKeyframe);
            Assert.False(player.hasFinishedAnimating);
        }

        [Fact]
        public void ALoopingClipWrapsAndNeverFinishes()
        {
            AnimationPlayer player = start(true);
            // The 60th tick reaches 10000020 and wraps to 20, which rewinds the keyframe walk; six
            // more reach 1000022, past frame 3 at 1000000.
            play(player, 66, Matrix.Identity);
            Assert.False(player.hasFinishedAnimating);
            Assert.InRange(player.actualKeyframe, 2, 3);
            Assert.Equal(player.actualKeyframe, player.worldTransforms[0].Translation.X);
        }
    }
}
