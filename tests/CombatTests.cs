using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModelXbox;
using Xunit;

namespace Hypotenuse.Tests
{
    /// <summary>Ninja stars, lock-on, the enemies' blows and the hero's kills, played through the stand-in pad.</summary>
    public class CombatTests
    {
        [Fact]
        public void YThrowsAStarThatKillsTheEnemyItHits()
        {
            GameRun run = GameRun.Play(throwAhead);
            Assert.Equal(5, run.Get<int>("ninjaStarsCount"));
            Assert.Equal(1, run.Get<int>("killsCount"));
        }

        static IEnumerable throwAhead(GameRun run)
        {
            yield return run.StartPlaying();
            run.Pad.Held = Buttons.Y;
            yield return run.Until(() => run.Controller.buttonY != 0, 600);
            Assert.Equal(6, run.Get<int>("ninjaStarsCount"));
            Assert.Single(stars(run));
            run.Pad.Held = 0;
            // An enemy that neither dodges nor blocks, where the star flies next.
            Enemy foe = run.Enemies.OrderBy(e => e.enemyType == CommonVars.EnemyType_Timid ? 0 : 1).First(e => e.enemyType != CommonVars.EnemyType_Dumb);
            Vector3 star = field<Vector3>(stars(run)[0], "POS");
            place(run, foe, run.Hero.ROT, Vector2.Distance(new Vector2(star.X, star.Z), new Vector2(run.Hero.POS.X, run.Hero.POS.Z)) + 30f);
            yield return run.Until(() => !run.Enemies.Contains(foe), 60);
            Assert.Empty(stars(run)); // spent on the hit

            // A blocker that has held its block a while sends the star back slowed, at 5. One
            // spawn in five is a blocker; room is made for new spawns until one comes.
            while (!run.Enemies.Any(e => e.enemyType == CommonVars.EnemyType_Dumb))
            {
                run.Enemies.RemoveAt(0);
                yield return null;
            }
            Enemy blocker = run.Enemies.First(e => e.enemyType == CommonVars.EnemyType_Dumb);
            place(run, blocker, run.Hero.ROT, 900f);
            // Its block is to last while the star comes to it.
            yield return run.Until(() => blocker.Action == CommonVars.Action_block && blocker.blockHoldCounter >= 10 &&
                (blocker.block_keepHoldingCounter == 0 || blocker.block_keepHoldingCounter > 45), 2000);
            yield return press(run, Buttons.Y, () => run.Controller.buttonY);
            for (int f = 0; f < 120 && stars(run).Count > 0 && !field<bool>(stars(run)[0], "hasBeenBlocked"); f++)
            {
                place(run, blocker, run.Hero.ROT, 900f); // kept in the star's way
                yield return null;
            }
            Assert.Equal(200, blocker.Action);
            Assert.Equal(5f, field<float>(stars(run)[0], "speed"));
            stars(run).Clear(); // picked up before it comes back

            // An enemy running off from a settled star it watched lets it go, and on the next
            // frame, the star still within 360, watches it again from where it now is.
            Type starType = typeof(Game1).GetNestedType("NinjaStar", BindingFlags.NonPublic);
            Func<Enemy, bool> running = e => e.enemyType == CommonVars.EnemyType_Aggressive && e.Action == CommonVars.Action_run;
            yield return run.Until(() => run.Enemies.Any(running), 600);
            Enemy walker = run.Enemies.First(running);
            place(run, walker, run.Hero.ROT + MathHelper.PiOver2, 600f);
            yield return run.Wait(5);
            Vector3 behind = walker.POS + 70f * new Vector3((float)Math.Sin(walker.ROT), 0, (float)Math.Cos(walker.ROT));
            object settled = starType.GetConstructors()[0].Invoke(new object[] { behind, 0f });
            starType.GetField("POS").SetValue(settled, behind);
            starType.GetField("hasSettled").SetValue(settled, true);
            stars(run).Add(settled);
            int watched = 0;
            for (int f = 0; f < 12; f++)
            {
                yield return null;
                if (walker.ninjaStarWatchingIdx_settled == 0)
                    watched++;
            }
            Assert.True(watched > 1, "watched on " + watched + " frames");
            stars(run).Clear();

            // A star at the hero from just off straight ahead kills him as from the front (a roll
            // of 3), his ROT near +PI and the star's heading near -PI.
            LastOutcome dice = new LastOutcome();
            run.Set("rand", dice);
            run.Set("scrollsCount", 0);
            Hero hero = run.Hero;
            hero.ROT = MathHelper.Pi - 0.05f;
            float heading = 0.05f; // it flies along (-sin, -cos) and starts 100 along it
            Vector3 from = hero.POS + new Vector3(0, 70, 0) + 160f * new Vector3((float)Math.Sin(heading), 0, (float)Math.Cos(heading));
            stars(run).Add(starType.GetConstructors()[0].Invoke(new object[] { from, heading }));
            yield return run.Until(() => hero.isDead, 60);
            Assert.Equal(3, dice.DeathRollSizes[0]);
        }

        [Fact]
        public void TheRightTriggerLocksOnTheNearestEnemyAndTheRightStickTurnsTheCamera()
        {
            GameRun.Play(lockOnAndTurn);
        }

        static IEnumerable lockOnAndTurn(GameRun run)
        {
            yield return run.StartPlaying();
            // Off to the hero's right, so a star thrown straight ahead would miss it.
            Enemy foe = run.Enemies.First(e => e.enemyType != CommonVars.EnemyType_Dumb);
            place(run, foe, run.Hero.ROT - MathHelper.PiOver2, 180f);
            run.Pad.RightTrigger = 1;
            yield return run.Until(() => run.Controller.buttonShoulderRight > 0.2f, 600);
            yield return null;
            Assert.True(run.Hero.isLockedOn);
            Assert.Same(foe, run.Enemies[run.Get<int>("enemyLockedOnIdx")]);
            Assert.True(Vector3.Distance(foe.POS, run.Hero.lockedOntoPOS) < 30, "the hero follows it");

            yield return press(run, Buttons.Y, () => run.Controller.buttonY);
            yield return run.Until(() => !run.Enemies.Contains(foe), 60);
            Assert.Equal(1, run.Get<int>("killsCount"));

            run.Pad.RightTrigger = 0;
            yield return run.Until(() => run.Controller.buttonShoulderRight == 0, 600);
            Assert.False(run.Hero.isLockedOn);
            Assert.Equal(-1, run.Get<int>("enemyLockedOnIdx"));

            float before = run.Get<float>("cameraROT");
            run.Pad.RightStick = new Vector2(1, 0);
            yield return run.Until(() => run.Controller.thumbRightX > 0.9f, 600);
            yield return run.Wait(9);
            run.Pad.RightStick = Vector2.Zero;
            yield return run.Until(() => run.Controller.thumbRightX == 0, 600);
            // 0.1 a frame at full tilt, to the left for the stick to the right.
            float turned = MathHelper.WrapAngle(run.Get<float>("cameraROT") - before);
            Assert.InRange(turned, -3f, -0.9f);
        }

        [Fact]
        public void EnemiesComeAndStrikeAScrollSavesTheHeroOnceABlockFromTheFrontAlways()
        {
            GameRun run = GameRun.Play(enemyBlows);
            Assert.True(run.Hero.isDead);
            Assert.Equal(0, run.Get<int>("scrollsCount"));
        }

        static IEnumerable enemyBlows(GameRun run)
        {
            yield return run.StartPlaying();
            Hero hero = run.Hero;
            // The trial's level asks for ten at a time, and they come for the hero.
            yield return run.Until(() => run.Enemies.Count == 10, 600);
            Enemy foe = run.Enemies.FirstOrDefault(e => e.enemyType == 6) ?? run.Enemies[0];
            float far = foe.distToHero;
            yield return run.Until(() => foe.distToHero < far - 300, 600);

            // Blocking from the front, a fresh block stops the swing.
            run.Pad.Held = Buttons.B;
            yield return run.Until(() => hero.Action == CommonVars.Action_block, 60);
            yield return swing(run, foe, hero.ROT);
            yield return run.Until(() => foe.attackWasBlocked || hero.isUsingScroll || hero.isDead, 600);
            Assert.True(foe.attackWasBlocked);
            Assert.False(hero.isUsingScroll);
            Assert.Equal(3, run.Get<int>("scrollsCount"));

            // Blocking, but struck from behind (his ROT near +PI, the enemy's bearing past -PI),
            // the swing is not stopped and costs a scroll instead of the hero's life. The others
            // are taken away and this one sent far off first, so that nothing spends it meanwhile.
            run.Enemies.RemoveAll(e => e != foe);
            stars(run).Clear();
            place(run, foe, 0f, 16000f);
            yield return run.Until(() => !hero.isUsingScroll && hero.Action == CommonVars.Action_block, 2000);
            int scrolls = run.Get<int>("scrollsCount");
            hero.ROT = MathHelper.Pi - 0.05f;
            yield return swing(run, foe, 0.3f);
            yield return run.Until(() => foe.attackWasBlocked || hero.isUsingScroll || hero.isDead, 600);
            Assert.False(foe.attackWasBlocked);
            Assert.False(hero.isDead);
            Assert.Equal(scrolls - 1, run.Get<int>("scrollsCount"));

            // With no scroll left, the swing kills him.
            // A star that reaches him meanwhile spends a scroll of its own and starts the time anew.
            run.Pad.Held = 0;
            yield return run.Until(() => !hero.isUsingScroll, 2000);
            run.Set("scrollsCount", 0); // as if the other two had gone the same way
            yield return swing(run, foe, hero.ROT);
            yield return run.Until(() => hero.isDead, 600);
            Assert.Contains(deathAnis(run).Cast<object>(), d => field<int>(d, "charType") == -1);
        }

        /// <summary>
        /// The enemy placed 150 from the hero along heading rot, taking the close-range pick it
        /// rolls most often, the first swing (the charge, another roll, cannot be blocked).
        /// </summary>
        static IEnumerable swing(GameRun run, Enemy foe, float rot)
        {
            yield return run.Until(() => foe.Action == CommonVars.Action_idle || foe.Action == CommonVars.Action_run, 600);
            place(run, foe, rot, 150f);
            foe.TryAction = CommonVars.Action_attack_combo01;
            yield return run.Until(() => foe.Action == CommonVars.Action_attack_combo01, 60);
        }

        [Fact]
        public void SwordKillsAreCountedPlayTheirDeathAndClearingTheWaveRaisesTheLevel()
        {
            GameRun run = GameRun.Play(clearFirstWave);
            Assert.Equal(3, run.Get<int>("killsCount"));
            Assert.Equal(1, run.Get<int>("level"));
        }

        static IEnumerable clearFirstWave(GameRun run)
        {
            Guide.SimulateTrialMode = false; // waves by level are the full version's
            yield return run.StartPlaying();
            yield return run.Until(() => run.Enemies.Count == 3, 60);
            yield return run.Wait(30);
            Assert.Equal(3, run.Enemies.Count);
            Assert.Equal(0, run.Get<int>("level"));

            for (int k = 1; k <= 3; k++)
            {
                Enemy foe = run.Enemies[0];
                Hero hero = run.Hero;
                yield return run.Until(() => hero.Action == CommonVars.Action_idle);
                // The charged blow, which no block stops: the wave may hold blockers.
                yield return strike(run, CommonVars.Action_attack_chargeRelease, chain(run,
                    hold(run, Buttons.X, Vector2.Zero, () => hero.Action == 107 && hero.apF_attack_chargeHold.hasFinishedAnimating),
                    hold(run, 0, Vector2.Zero, () => run.Controller.buttonX == 0)), e => e == foe);
                Assert.Equal(k, run.Get<int>("killsCount"));
                Assert.DoesNotContain(foe, run.Enemies);
                object death = deathAnis(run)[deathAnis(run).Count - 1];
                Assert.Equal(foe.enemyType, field<int>(death, "charType"));
                AnimationPlayer ap = field<AnimationPlayer>(death, "ap");
                yield return run.Wait(10);
                Assert.True(ap.actualKeyframe > 0, "the death clip runs");
                yield return run.Until(() => !deathAnis(run).Contains(death), 600);
            }
            yield return run.Until(() => run.Get<int>("level") == 1, 10);
        }

        /// <summary>
        /// Each hero attack's kill goes through the death code named for it (hero Action 101 to code
        /// 3, 102 to 4, 103 to 5, 104 to 6, 106 to 7, 105 to 9 and the unblockable 108 to 8). The
        /// game's dice are loaded so that calc_deathType's roll always lands on its last outcome;
        /// the roll's size and that outcome's death animation then tell the seven codes apart.
        /// Meanwhile every enemy's Action must be the code of the clip it is playing.
        /// </summary>
        [Fact]
        public void EachAttackKillsByItsOwnDeathCodeAndEveryEnemyActionMatchesItsClip()
        {
            LastOutcome dice = new LastOutcome();
            var seen = new Dictionary<int, (int rollSize, int aniType)>();
            var mismatches = new List<string>();
            GameRun.Play(run => everyAttack(run, dice, seen, mismatches));

            // The enemy faces the hero, so the codes' first half-circle lists apply; the trial
            // shows types 5 to 8 as 2 or 3 (Game1_Deaths_NinjaStars.cs create_deathAni).
            Assert.Equal((3, 3), seen[101]);  // code 3: 3, 4, 7 -> 7, shown as 3
            Assert.Equal((4, 2), seen[102]);  // code 4: 3, 4, 7, 8 -> 8, shown as 2
            Assert.Equal((5, 3), seen[103]);  // code 5: 3, 4, 7, 8, 6 -> 6, shown as 3
            Assert.Equal((3, 2), seen[104]);  // code 6: 3, 5, 5 -> 5, shown as 2
            Assert.Equal((5, 2), seen[106]);  // code 7: 3, 4, 6, 7, 8 -> 8, shown as 2
            Assert.Equal((6, 2), seen[105]);  // code 9: 10, 10, 9, 9, 3, 2 -> 2
            Assert.Equal((10, 1), seen[108]); // code 8: 10 down to 1 -> 1
            Assert.Empty(mismatches);
        }

        static IEnumerable everyAttack(GameRun run, LastOutcome dice, Dictionary<int, (int, int)> seen, List<string> mismatches)
        {
            yield return run.StartPlaying();
            run.Set("rand", dice);
            Hero hero = run.Hero;
            ControlReader pad = run.Controller;
            Func<IEnumerable> x = () => press(run, Buttons.X, () => pad.buttonX);
            var attacks = new (int action, Func<IEnumerable> input)[]
            {
                (CommonVars.Action_attack_combo01, x),
                (CommonVars.Action_attack_combo02, () => chain(run, x(), run.Until(() => hero.apF_attack_combo01.actualKeyframe > 5), x())),
                (CommonVars.Action_attack_combo03, () => chain(run, x(), run.Until(() => hero.apF_attack_combo01.actualKeyframe > 5), x(),
                    run.Until(() => hero.Action == 102 && hero.apF_attack_combo02.actualKeyframe > 5), x())),
                // A stick press opens the lunge's window; X in it lunges.
                (CommonVars.Action_attack_lunge, () => chain(run, hold(run, Buttons.X, new Vector2(0, 1), () => pad.buttonX != 0), hold(run, 0, Vector2.Zero, () => pad.buttonX == 0))),
                // The stick round up, right, down, left, then X.
                (CommonVars.Action_attack_spin, () => chain(run,
                    hold(run, 0, new Vector2(0, 1), () => pad.thumbLeftAsButtonUp != 0),
                    hold(run, 0, new Vector2(1, 0), () => pad.thumbLeftAsButtonRight != 0),
                    hold(run, 0, new Vector2(0, -1), () => pad.thumbLeftAsButtonDown != 0),
                    hold(run, 0, new Vector2(-1, 0), () => pad.thumbLeftAsButtonLeft != 0),
                    hold(run, Buttons.X, new Vector2(-1, 0), () => pad.buttonX != 0),
                    hold(run, 0, Vector2.Zero, () => pad.buttonX == 0))),
                // X in the air, then the landing.
                (CommonVars.Action_attack_airLanding, () => chain(run, press(run, Buttons.A, () => pad.buttonA),
                    run.Until(() => hero.Action == 3 || hero.Action == 4), x())),
                // X held through the charge, then let go.
                (CommonVars.Action_attack_chargeRelease, () => chain(run,
                    hold(run, Buttons.X, Vector2.Zero, () => hero.Action == 107 && hero.apF_attack_chargeHold.hasFinishedAnimating),
                    hold(run, 0, Vector2.Zero, () => pad.buttonX == 0))),
            };
            foreach (var (action, input) in attacks)
            {
                yield return run.Until(() => hero.Action == CommonVars.Action_idle && hero.L_attackingTris.Count == 0);
                yield return run.Until(() => run.Enemies.Any(e => e.enemyType != CommonVars.EnemyType_Dumb));
                int rolls = dice.DeathRollSizes.Count;
                yield return strike(run, action, input(), eachFrame: () => checkClips(run, mismatches));
                // One swing can take a second enemy that wanders into it; with the dice loaded,
                // its kill rolls and shows the same.
                Assert.True(dice.DeathRollSizes.Count > rolls);
                IList deaths = deathAnis(run);
                seen[action] = (dice.DeathRollSizes[rolls], field<int>(deaths[deaths.Count - 1], "aniType"));
            }
        }

        /// <summary>
        /// Plays the input and, while the hero is in the given attack with a hit area, stands an
        /// enemy (by default any but a blocker) in it facing him, until one is killed.
        /// </summary>
        static IEnumerable strike(GameRun run, int action, IEnumerable input, Func<Enemy, bool> which = null, Action eachFrame = null)
        {
            which = which ?? (e => e.enemyType != CommonVars.EnemyType_Dumb);
            int kills = run.Get<int>("killsCount");
            IEnumerator steps = flatten(input).GetEnumerator();
            bool playing = true;
            for (int f = 0; run.Get<int>("killsCount") == kills; f++)
            {
                Assert.True(f < 900, "no kill by attack " + action + " (hero Action " + run.Hero.Action + ")");
                if (playing)
                    playing = steps.MoveNext();
                eachFrame?.Invoke();
                Hero hero = run.Hero;
                Enemy foe = run.Enemies.FirstOrDefault(which);
                if (hero.Action == action && hero.L_attackingTris.Count > 0 && foe != null)
                {
                    Tri t = hero.L_attackingTris[0];
                    Vector3 c = (t.vectorA + t.vectorB + t.vectorC) / 3;
                    foe.POS = foe.POS_possible = new Vector3(c.X, hero.POS.Y, c.Z);
                    // Facing him but for a tenth, written across the turn's seam: the game keeps an
                    // enemy's ROT within two turns either way, so both writings come up.
                    float facing = (float)Math.Atan2(foe.POS.X - hero.POS.X, foe.POS.Z - hero.POS.Z);
                    foe.ROT = facing + (facing < 0 ? MathHelper.TwoPi - 0.1f : 0.1f - MathHelper.TwoPi);
                }
                yield return null;
            }
            run.Pad.Held = 0;
            run.Pad.LeftStick = Vector2.Zero;
        }

        /// <summary>A script's frames one by one, its sub-scripts run in place.</summary>
        static IEnumerable flatten(IEnumerable script)
        {
            foreach (object step in script)
            {
                if (step is IEnumerable inner)
                    foreach (object s in flatten(inner))
                        yield return s;
                else
                    yield return step;
            }
        }

        static IEnumerable chain(GameRun run, params IEnumerable[] parts) { return parts; }

        /// <summary>
        /// Holds the buttons and the left stick until the game has read them. A busy machine passes
        /// the pad on only once per drawn frame, so a fixed count of frames may not reach it.
        /// </summary>
        static IEnumerable hold(GameRun run, Buttons buttons, Vector2 stick, Func<bool> read)
        {
            run.Pad.Held = buttons;
            run.Pad.LeftStick = stick;
            yield return run.Until(read, 600);
        }

        /// <summary>Presses the button until the game reads it down, then lets go until it reads it up.</summary>
        static IEnumerable press(GameRun run, Buttons button, Func<int> counter)
        {
            run.Pad.Held |= button;
            yield return run.Until(() => counter() != 0, 600);
            run.Pad.Held &= ~button;
            yield return run.Until(() => counter() == 0, 600);
        }

        static readonly Dictionary<string, int[]> clipActions = new Dictionary<string, int[]>
        {
            { "ap_char_idle", new[] { 0 } },
            { "ap_char_run", new[] { 1 } },
            { "ap_char_jumpTakeOff", new[] { 2 } },
            { "ap_char_jumpInAir", new[] { 3, 4 } },
            { "ap_char_jumpLanded", new[] { 5 } },
            { "ap_char_blockFromIdle", new[] { 12 } },
            { "ap_char_blockToIdle", new[] { 13 } },
            { "ap_char_blockBroken", new[] { 200 } },
            { "ap_char_attack01", new[] { 101 } },
            { "ap_char_attack02", new[] { 102 } },
            { "ap_char_attack03", new[] { 103 } },
            { "ap_char_attackLunge", new[] { 104 } },
            { "ap_char_attackAirLanding", new[] { 105 } },
            { "ap_char_attackSpin", new[] { 106 } },
            { "ap_char_attackChargeHold", new[] { 107 } },
            { "ap_char_attackChargeRelease", new[] { 108 } },
        };

        /// <summary>Notes every enemy whose Action is not a code its clip stands for.</summary>
        static void checkClips(GameRun run, List<string> mismatches)
        {
            foreach (Enemy e in run.Enemies)
            {
                object data = typeof(AnimationPlayer).GetField("skinningData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e.ap);
                string clip = clipActions.Keys.FirstOrDefault(name => run.Game.Content.Load<Model>("Models/Characters/Animations/" + name).Tag == data);
                if (clip == null || !clipActions[clip].Contains(e.Action))
                    mismatches.Add("Action " + e.Action + " playing " + (clip ?? "another clip"));
            }
        }

        /// <summary>Dice for the game: calc_deathType's rolls come out as their last outcome and are noted; all others roll as usual.</summary>
        class LastOutcome : Random
        {
            public List<int> DeathRollSizes = new List<int>();

            public override int Next(int maxValue)
            {
                if (new StackTrace().GetFrames().Any(f => f.GetMethod()?.Name == "calc_deathType"))
                {
                    DeathRollSizes.Add(maxValue);
                    return maxValue - 1;
                }
                return base.Next(maxValue);
            }
        }

        /// <summary>Puts the enemy on the hero's ground the given distance away along heading rot.</summary>
        static void place(GameRun run, Enemy enemy, float rot, float distance)
        {
            Hero hero = run.Hero;
            enemy.POS = enemy.POS_possible = hero.POS + distance * new Vector3(-(float)Math.Sin(rot), 0, -(float)Math.Cos(rot));
        }

        static IList stars(GameRun run) { return run.Get<IList>("NinjaStars"); }
        static IList deathAnis(GameRun run) { return run.Get<IList>("DeathAnis"); }
        static T field<T>(object o, string name) { return (T)o.GetType().GetField(name).GetValue(o); }
    }
}
