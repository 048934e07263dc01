using System;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hypotenuse.Tests
{
    /// <summary>The hero's spin, charge and air-landing attacks and his block, played through the stand-in pad.</summary>
    public class HeroAttacksTests
    {
        /// <summary>Holds the buttons until the game has read them, then lets go.</summary>
        static IEnumerable press(GameRun run, Buttons buttons, Func<bool> read)
        {
            run.Pad.Held |= buttons;
            yield return run.Until(read, 60);
            run.Pad.Held &= ~buttons;
        }

        static Vector3 forward(Hero hero)
        {
            return new Vector3(-(float)Math.Sin(hero.ROT), 0f, -(float)Math.Cos(hero.ROT));
        }

        [Fact]
        public void StickCircledUpRightDownLeftThenXSpins()
        {
            GameRun.Play(spin);
        }

        static IEnumerable spin(GameRun run)
        {
            yield return run.StartPlaying();
            ControlReader c = run.Controller;
            // Each corner is held only until the game has read it, a frame or two.
            run.Pad.LeftStick = new Vector2(0, 1);
            yield return run.Until(() => c.thumbLeftAsButtonUp > 0, 60);
            run.Pad.LeftStick = new Vector2(1, 0);
            yield return run.Until(() => c.thumbLeftAsButtonRight > 0, 60);
            run.Pad.LeftStick = new Vector2(0, -1);
            yield return run.Until(() => c.thumbLeftAsButtonDown > 0, 60);
            run.Pad.LeftStick = new Vector2(-1, 0);
            yield return run.Until(() => c.thumbLeftAsButtonLeft > 0, 60);
            run.Pad.LeftStick = Vector2.Zero;
            yield return press(run, Buttons.X, () => c.buttonX > 0);
            Assert.Equal(106, run.Hero.Action);
            // The ring of hit triangles around the hero, from the clip's third key frame.
            yield return run.Until(() => run.Hero.attackStrength == 600f, 200);
            Assert.NotEmpty(run.Hero.L_attackingTris);
            yield return run.Until(() => run.Hero.Action == 0, 1500);
            Assert.Empty(run.Hero.L_attackingTris);
        }

        [Fact]
        public void XHeldThroughTheFirstSwingChargesAndLettingGoThrustsForward()
        {
            GameRun.Play(charge);
        }

        static IEnumerable charge(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            run.Pad.Held |= Buttons.X;
            yield return run.Until(() => hero.Action == 101, 60);
            yield return run.Until(() => hero.Action == 107, 600);
            Assert.True(hero.apF_attack_combo01.actualKeyframe >= 5);
            yield return run.Until(() => hero.apF_attack_chargeHold.hasFinishedAnimating, 1500);
            yield return run.Wait(5);
            Assert.Equal(107, hero.Action);
            Vector3 before = hero.POS;
            run.Pad.Held &= ~Buttons.X;
            yield return run.Until(() => hero.Action == 108, 60);
            yield return run.Wait(20);
            Assert.Equal(108, hero.Action);
            // The charge release's own hit area: a long strip ahead and a cap behind.
            Assert.Equal(100f, hero.attackStrength);
            Assert.Equal(7, hero.L_attackingTris.Count);
            float moved = Vector3.Dot(hero.POS - before, forward(hero));
            Assert.True(moved > 1000f, "moved " + moved);
            // Rebuilt as the release's clip runs, it goes along with him (its cap is 330 out).
            Tri cap = hero.L_attackingTris[6];
            Assert.InRange(Vector3.Distance((cap.vectorA + cap.vectorB + cap.vectorC) / 3, hero.POS), 0f, 550f);
            yield return run.Until(() => hero.Action == 0, 1500);
        }

        [Fact]
        public void XInTheAirStrikesOnLanding()
        {
            GameRun.Play(airLanding);
        }

        static IEnumerable airLanding(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            float ground = hero.POS.Y;
            yield return press(run, Buttons.A, () => hero.Action == 2);
            yield return run.Until(() => hero.Action == 3, 1500);
            yield return press(run, Buttons.X, () => run.Controller.buttonX > 0);
            Assert.True(hero.Action == 3 || hero.Action == 4, "action " + hero.Action);
            Assert.True(hero.POS.Y > ground + 50f, "height " + hero.POS.Y);
            yield return run.Until(() => hero.Action != 3 && hero.Action != 4, 300);
            Assert.Equal(105, hero.Action);
            Assert.Equal(ground, hero.POS.Y);
            yield return run.Until(() => hero.attackStrength == 600f, 300);
            Assert.NotEmpty(hero.L_attackingTris);
            yield return run.Until(() => hero.Action == 0, 1500);
        }

        [Fact]
        public void BHeldBlocksAndLettingGoLowersTheBlock()
        {
            GameRun.Play(block);
        }

        static IEnumerable block(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            run.Pad.Held |= Buttons.B;
            yield return run.Until(() => hero.Action == 12, 60);
            Assert.True(hero.Check_BlockingStatus());
            yield return run.Until(() => hero.apF_block.hasFinishedAnimating, 1500);
            Assert.Equal(12, hero.Action);
            // Held for 10 or more, so letting go lowers the block instead of dropping to idle.
            Assert.True(hero.blockHoldCounter >= 10, "held " + hero.blockHoldCounter);
            run.Pad.Held &= ~Buttons.B;
            yield return run.Until(() => hero.Action != 12, 60);
            Assert.Equal(13, hero.Action);
            Assert.False(hero.Check_BlockingStatus());
            yield return run.Until(() => hero.Action == 0, 1500);
        }

        [Fact]
        public void AnEnemySwingAtABlockHeldLongBreaksIt()
        {
            GameRun.Play(blockBroken);
        }

        static IEnumerable blockBroken(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            // The first enemies drop in far away and then run at the hero.
            yield return run.Until(() => run.Enemies.Any(e => e.enemyType == 6 && e.Action == CommonVars.Action_run), 1500);
            run.Pad.Held |= Buttons.B;
            yield return run.Until(() => hero.blockHoldCounter >= 25, 300);
            Assert.Equal(12, hero.Action);
            // One of them placed 150 in front of the hero, taking the close-range pick it rolls
            // most often, the first swing (another roll, the unblockable charge, would make the
            // test a dice throw).
            Enemy enemy = run.Enemies.First(e => e.enemyType == 6 && e.Action == CommonVars.Action_run);
            enemy.POS = enemy.POS_possible = hero.POS + 150f * forward(hero);
            enemy.TryAction = CommonVars.Action_attack_combo01;
            yield return run.Until(() => hero.Action != 12, 120);
            Assert.Equal(200, hero.Action);
            Assert.Equal(0, hero.blockHoldCounter);
            Assert.True(enemy.attackWasBlocked);
            Assert.False(hero.isUsingScroll);
            Assert.Equal(3, run.Get<int>("scrollsCount"));
            run.Pad.Held &= ~Buttons.B;
            yield return run.Until(() => hero.Action == 0, 1500);
        }
    }
}
