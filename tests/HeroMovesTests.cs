using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hypotenuse.Tests
{
    /// <summary>The hero's moves in play, through the stand-in pad: run, sprint, jump, the three-hit combo and the lunge.</summary>
    public class HeroMovesTests
    {
        /// <summary>The actions the hero went through, one entry a change.</summary>
        static void note(List<int> actions, int action)
        {
            if (actions.Count == 0 || actions[actions.Count - 1] != action)
                actions.Add(action);
        }

        /// <summary>The key frame of the attack the hero is swinging, or -1.</summary>
        static int attackKeyframe(Hero hero)
        {
            switch (hero.Action)
            {
                case 101: return hero.apF_attack_combo01.actualKeyframe;
                case 102: return hero.apF_attack_combo02.actualKeyframe;
                case 103: return hero.apF_attack_combo03.actualKeyframe;
                case 104: return hero.apF_attack_lunge.actualKeyframe;
                default: return -1;
            }
        }

        [Fact]
        public void TheLeftStickRunsTheHeroAndTheLeftTriggerSprints()
        {
            GameRun.Play(runAndSprint);
        }

        static IEnumerable runAndSprint(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            Vector3 start = hero.POS;
            Assert.Equal(0, hero.Action);

            run.Pad.LeftStick = new Vector2(0, 1);
            yield return run.Until(() => hero.Action == 1, 30);
            yield return run.Wait(30);
            Vector3 from = hero.POS;
            yield return run.Wait(10);
            float run_ = Vector3.Distance(from, hero.POS) / 10;
            // Stick straight up: the hero faces the camera's way round by half a turn and moves
            // the way it faces, (-sin ROT, -cos ROT).
            Assert.Equal(run.Get<float>("cameraROT") - MathHelper.Pi, hero.ROT, 2);
            Vector3 way = Vector3.Normalize(hero.POS - from);
            Assert.Equal(-(float)Math.Sin(hero.ROT), way.X, 1);
            Assert.Equal(-(float)Math.Cos(hero.ROT), way.Z, 1);
            Assert.InRange(run_, 17f, 18.5f);

            run.Pad.LeftTrigger = 1;
            yield return run.Wait(30);
            from = hero.POS;
            yield return run.Wait(10);
            float sprint = Vector3.Distance(from, hero.POS) / 10;
            Assert.Equal(1, hero.Action);
            Assert.InRange(sprint, 2 * 17f, 2 * 18.5f);

            run.Pad.LeftStick = Vector2.Zero;
            run.Pad.LeftTrigger = 0;
            yield return run.Until(() => hero.Action == 0, 30);
            Assert.True(Vector3.Distance(start, hero.POS) > 40 * 17f);
            Assert.Equal(0f, hero.POS.Y);
        }

        [Fact]
        public void AJumpsTheHeroUpAndBackDown()
        {
            GameRun.Play(jump);
        }

        static IEnumerable jump(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            var actions = new List<int>();
            float top = 0;
            run.Pad.Held |= Buttons.A;
            for (int i = 0; i < 900 && !(actions.Count > 1 && hero.Action == 0); i++)
            {
                if (run.Controller.buttonA > 1)
                    run.Pad.Held &= ~Buttons.A;
                note(actions, hero.Action);
                top = Math.Max(top, hero.POS.Y);
                yield return null;
            }
            Assert.Equal(new[] { 0, 2, 3, 4, 5, 0 }, actions.Concat(new[] { hero.Action }).ToArray());
            // The rise takes 37% of what is left of 150 a frame and ends within 5.2 of it.
            Assert.InRange(top, 150f - 5.2f, 150f);
            Assert.Equal(0f, hero.POS.Y);
        }

        [Fact]
        public void XThreeTimesSwingsTheThreeHitCombo()
        {
            GameRun.Play(combo);
        }

        static IEnumerable combo(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            var actions = new List<int>();
            var hitFrames = new Dictionary<int, List<int>>();
            run.Pad.Held |= Buttons.X;
            for (int i = 0; i < 900 && !(actions.Count > 1 && hero.Action == 0); i++)
            {
                int keyframe = attackKeyframe(hero);
                // X again once the swing is past key frame 5, which is when a press during 101 or
                // 102 chains on; let go as soon as the game has seen it, so the first swing does
                // not turn into the charge.
                if (run.Controller.buttonX >= 1)
                    run.Pad.Held &= ~Buttons.X;
                else if (run.Controller.buttonX == 0 && (hero.Action == 101 || hero.Action == 102) && keyframe > 5)
                    run.Pad.Held |= Buttons.X;
                note(actions, hero.Action);
                if (hero.L_attackingTris.Count > 0)
                {
                    if (!hitFrames.ContainsKey(hero.Action)) hitFrames[hero.Action] = new List<int>();
                    hitFrames[hero.Action].Add(keyframe);
                }
                yield return null;
            }
            Assert.Equal(new[] { 0, 101, 102, 103, 0 }, actions.Concat(new[] { hero.Action }).ToArray());
            Assert.Equal(new[] { 101, 102, 103 }, hitFrames.Keys.OrderBy(k => k).ToArray());
            foreach (List<int> frames in hitFrames.Values)
                Assert.All(frames, k => Assert.InRange(k, 1, 5));
            Assert.Empty(hero.L_attackingTris);
        }

        [Fact]
        public void AStickFlickThenXLunges()
        {
            GameRun.Play(lunge);
        }

        static IEnumerable lunge(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            // 150 short of the middle on the way he will face, where the lock point rests while
            // nothing was ever locked on.
            float facing = run.Get<float>("cameraROT") - MathHelper.Pi;
            hero.POS = hero.POS_possible = new Vector3(150f * (float)Math.Sin(facing), hero.POS.Y, 150f * (float)Math.Cos(facing));
            yield return null;
            Vector3 start = hero.POS;
            var actions = new List<int>();
            var hitFrames = new List<int>();
            float forward = 0;
            run.Pad.LeftStick = new Vector2(0, 1);
            yield return null;
            run.Pad.Held |= Buttons.X;
            for (int i = 0; i < 900 && !(actions.Contains(104) && hero.Action == 0); i++)
            {
                if (i == 4)
                    run.Pad.LeftStick = Vector2.Zero;
                if (run.Controller.buttonX >= 1)
                    run.Pad.Held &= ~Buttons.X;
                if (hero.Action != 1)
                    note(actions, hero.Action);
                if (hero.Action == 104)
                    forward = Vector3.Dot(hero.POS - start, new Vector3(-(float)Math.Sin(hero.ROT), 0, -(float)Math.Cos(hero.ROT)));
                if (hero.L_attackingTris.Count > 0)
                    hitFrames.Add(attackKeyframe(hero));
                yield return null;
            }
            Assert.Equal(new[] { 0, 104, 0 }, actions.Concat(new[] { hero.Action }).ToArray());
            // The lunge's table strikes on key frames 1 to 5 and again on 16 to 18.
            Assert.Contains(hitFrames, k => k >= 1 && k <= 5);
            Assert.All(hitFrames, k => Assert.True((k >= 1 && k <= 5) || (k >= 16 && k <= 18), "hit area on key frame " + k));
            // With no lock, the lunge thrusts 300 the way the hero faces.
            Assert.InRange(forward, 250f, 330f);
        }
    }
}
