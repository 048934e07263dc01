/*
 * Drives the game through pad input to check the flows outside play: the rules, how to play, the
 * options, quitting, game over, leaving the arena, an unplugged pad, and the switch from trial to
 * the full version. Each fact hands an iterator script to GameRun.Play, which runs the game
 * between the yielded steps. Between steps, the scripts read or set game fields by name through
 * run.Get and run.Set. Most assertions check the dialogue indexes talkingIdx_oldMan,
 * talkingIdx_hero and talkingSelectionIdx, where -1 means that speaker is not shown.
 * Guide.SimulateTrialMode is static XNA state, and some scripts change it during the run.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Sdk;

namespace Hypotenuse.Tests
{
    /// <summary>
    /// What the old man's dialogue and the hero's menus offer beside play: the rules, the
    /// controls, the options, quitting, game over, the arena's edge, a lost pad and the full
    /// version, each played through the stand-in pad.
    /// </summary>
    public class FlowTests
    {
        /// <summary>
        /// Directions passed to run.Choose; Y is positive upward, as on an XNA thumbstick.
        /// </summary>
        static readonly Vector2 Up = new Vector2(0, 1), Down = new Vector2(0, -1), Left = new Vector2(-1, 0), Right = new Vector2(1, 0);

        /// <summary>
        /// Looks up the AudioCategory held in the game field named category and returns element 0
        /// of its private _volume array. This shows the level actually applied to the sound
        /// category, not only the game's option value.
        /// </summary>
        static float volume(GameRun run, string category)
        {
            AudioCategory c = run.Get<AudioCategory>(category);
            return ((float[])typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c))[0];
        }

        /// <summary>
        /// Reads a public instance field by name. GetField returns null for a missing or non-public
        /// name, so a wrong name fails here with a NullReferenceException.
        /// </summary>
        static object field(object o, string name)
        {
            return o.GetType().GetField(name).GetValue(o);
        }

        /// <summary>
        /// Sets X to x and Z to 0 in both POS and POS_possible, so the two positions agree; Y is
        /// left as it is.
        /// </summary>
        static void place(GameRun run, float x)
        {
            Hero hero = run.Hero;
            hero.POS.X = hero.POS_possible.X = x;
            hero.POS.Z = hero.POS_possible.Z = 0f;
        }

        /// <summary>Plays a script the game cuts short by exiting; true when the game's own Exit ended it.</summary>
        static bool exitsDuringScript(Func<GameRun, IEnumerable> script)
        {
            bool exiting = false;
            // Play is expected to throw EmptyException. The Exiting handler is attached before the
            // script's first step, so the result shows whether the game raised Exiting at any
            // point in the run.
            Assert.Throws<EmptyException>(() => GameRun.Play(run =>
            {
                run.Game.Exiting += (s, e) => exiting = true;
                return script(run);
            }));
            return exiting;
        }

        // 1. Rules
        [Fact]
        public void TheRulesPageWithAAndBGoesBackToTheMenu()
        {
            GameRun.Play(rules);
        }

        static IEnumerable rules(GameRun run)
        {
            yield return run.ToMainMenu();
            // Down selects entry 1, the rules. Confirm opens them on old man page 11 and hides the
            // hero's board.
            yield return run.Choose(Down);
            yield return run.Confirm();
            Assert.Equal(11, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
            // Each Confirm turns one page, so pages 12 to 16 take five presses.
            for (int page = 12; page <= 16; page++)
            {
                yield return run.Confirm();
                Assert.Equal(page, run.Get<int>("talkingIdx_oldMan"));
            }
            yield return run.Answer(Buttons.B);
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));
            // And from a middle page, B goes back too.
            yield return run.Choose(Down);
            yield return run.Confirm();
            yield return run.Confirm();
            Assert.Equal(12, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Answer(Buttons.B);
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));
        }

        // 2. How to play
        [Fact]
        public void HowToPlayShowsTheControlsAndGoesBack()
        {
            GameRun.Play(howToPlay);
        }

        static IEnumerable howToPlay(GameRun run)
        {
            yield return run.ToMainMenu();
            // Two Downs reach entry 2. How to play is the single page 10, so one Confirm returns
            // to the hero's menu.
            yield return run.Choose(Down);
            yield return run.Choose(Down);
            Assert.Equal(2, run.Get<int>("talkingSelectionIdx"));
            yield return run.Confirm();
            Assert.Equal(10, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
            yield return run.Confirm();
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));
        }

        // 3. Options
        [Fact]
        public void OptionsChangeTheVolumesAndTogglesAndBGoesBack()
        {
            GameRun.Play(options);
        }

        static IEnumerable options(GameRun run)
        {
            yield return run.ToMainMenu();
            // Three Downs reach entry 3. Options open as hero board 23, with the first row,
            // effects volume, selected.
            for (int i = 0; i < 3; i++)
                yield return run.Choose(Down);
            yield return run.Confirm();
            Assert.Equal(23, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(0, run.Get<int>("talkingSelectionIdx"));

            // Effects: 1 down a step, then up past the top.
            yield return run.Choose(Left);
            // Each Left or Right step is 0.05, so 1 - 0.05 = 0.95. That value is compared to three
            // places because float subtraction need not give 0.95 exactly. The exact checks at 1
            // here and 0 below show the ends are clamped.
            Assert.Equal(0.95f, run.Get<float>("optionVolumeEffects"), 3);
            // The foley category follows the effects option.
            Assert.Equal(0.95f, volume(run, "audioCategory_foley"), 3);
            yield return run.Choose(Right);
            yield return run.Choose(Right);
            Assert.Equal(1f, run.Get<float>("optionVolumeEffects"));
            Assert.Equal(1f, volume(run, "audioCategory_foley"));

            // Ambient: 0.4 up a step, then down past the bottom.
            yield return run.Choose(Down);
            yield return run.Choose(Right);
            Assert.Equal(0.45f, run.Get<float>("optionVolumeAmbient"), 3);
            Assert.Equal(0.45f, volume(run, "audioCategory_ambient"), 3);
            // 0.45 minus ten steps of 0.05 is -0.05, which stops at 0. The ambient change leaves
            // effects at 1.
            for (int i = 0; i < 10; i++)
                yield return run.Choose(Left);
            Assert.Equal(0f, run.Get<float>("optionVolumeAmbient"));
            Assert.Equal(0f, volume(run, "audioCategory_ambient"));
            Assert.Equal(1f, run.Get<float>("optionVolumeEffects"));

            // The three toggles.
            foreach (string flag in new[] { "optionBool_gore", "optionBool_vibration", "optionBool_screenFX" })
            {
                yield return run.Choose(Down);
                Assert.True(run.Get<bool>(flag));
                yield return run.Confirm();
                Assert.False(run.Get<bool>(flag), flag);
            }

            // B leaves the options for the hero's menu with the first entry selected.
            yield return run.Answer(Buttons.B);
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(0, run.Get<int>("talkingSelectionIdx"));
        }

        // 4. Quit
        [Fact]
        public void QuitAsksNoAndBGoBackAndYesShowsTheBannerOrExits()
        {
            // Trial: "no", then B, go back; "yes" shows the banner, A asks the marketplace, which
            // answers unpaid, and B exits.
            Assert.True(exitsDuringScript(quitInTrial));
            // Full version: "yes" exits.
            Assert.True(exitsDuringScript(quitInFullVersion));
        }

        /// <summary>
        /// Opens the quit prompt from the menu. Up lands on entry 5, old man board 19 asks, and
        /// Confirm shows hero answer board 21 with answer 0, "no", selected.
        /// </summary>
        static IEnumerable askToQuit(GameRun run)
        {
            yield return run.Choose(Up);
            Assert.Equal(5, run.Get<int>("talkingSelectionIdx"));
            yield return run.Confirm();
            Assert.Equal(19, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Confirm();
            Assert.Equal(21, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(0, run.Get<int>("talkingSelectionIdx"));
        }

        static IEnumerable quitInTrial(GameRun run)
        {
            yield return run.ToMainMenu();
            yield return askToQuit(run);
            // Confirm on answer 0 returns to the hero's menu and clears the old man's board.
            yield return run.Confirm();
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));

            yield return askToQuit(run);
            yield return run.Answer(Buttons.B);
            Assert.Equal(0, run.Get<int>("talkingIdx_hero"));

            yield return askToQuit(run);
            // Down selects "yes". In trial, that opens the full-version banner rather than
            // exiting.
            yield return run.Choose(Down);
            yield return run.Confirm();
            Assert.True(run.Get<bool>("isShowingFullVersionBanner"));
            // The banner reads A and B itself, with the dialogue stopped.
            yield return run.Press(Buttons.A);
            // After the wait, the banner is still up, and both Guide and the game's TrialMode flag
            // still report trial.
            yield return run.Wait(10);
            Assert.True(run.Get<bool>("isShowingFullVersionBanner"));
            Assert.True(Guide.IsTrialMode);
            Assert.True(run.Get<bool>("TrialMode"));
            yield return run.Press(Buttons.B);
            yield return run.Wait(60);
            // This line is only reached if the game kept running through the whole wait.
            Assert.Fail("the game did not exit");
        }

        static IEnumerable quitInFullVersion(GameRun run)
        {
            // Trial is switched off before the menu opens, so "yes" exits without a banner.
            Guide.SimulateTrialMode = false;
            yield return run.ToMainMenu();
            yield return askToQuit(run);
            yield return run.Choose(Down);
            yield return run.Confirm();
            yield return run.Wait(60);
            Assert.Fail("the game did not exit");
        }

        // 5. Game over and restart
        [Fact]
        public void WhenTheHeroDiesTheOldManSpeaksAndTheGameOverMenuRestarts()
        {
            // Play returns the run, so the state after the script's last Confirm is checked here.
            // A new game has started with 0 kills, 7 stars and 3 scrolls.
            GameRun run = GameRun.Play(gameOver);
            Assert.True(run.Get<bool>("gameStarted"));
            Assert.False(run.Hero.isDead);
            Assert.Equal(0, run.Get<int>("killsCount"));
            Assert.Equal(7, run.Get<int>("ninjaStarsCount"));
            Assert.Equal(3, run.Get<int>("scrollsCount"));
        }

        static IEnumerable gameOver(GameRun run)
        {
            yield return run.StartPlaying();
            // No scrolls left and some kills made: the next hit kills him. The enemies do it.
            run.Set("scrollsCount", 0);
            run.Set("killsCount", 12);
            // The enemies are allowed up to 3600 steps to land the hit. gameStarted stays true
            // while the death plays and must turn false within 600 more steps.
            yield return run.Until(() => run.Hero.isDead, 3600);
            Assert.True(run.Get<bool>("gameStarted"));
            yield return run.Until(() => !run.Get<bool>("gameStarted"), 600);
            // Board 7 is the old man's game-over line. Confirm shows hero board 6 with entry 0
            // selected, and another Confirm shows old man board 8. The last Confirm starts the new
            // game that the fact checks.
            Assert.Equal(7, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Confirm();
            Assert.Equal(6, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(0, run.Get<int>("talkingSelectionIdx"));
            yield return run.Confirm();
            Assert.Equal(8, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Confirm();
        }

        // 6. Leaving the arena
        [Fact]
        public void PastTheEdgeTheOldManWarnsOnceAndFartherOutTheHeroIsDisqualified()
        {
            GameRun.Play(leaveArena);
        }

        static IEnumerable leaveArena(GameRun run)
        {
            yield return run.StartPlaying();
            // X = 8050 is past the 8000 edge that brings the warning.
            place(run, 8050f);
            // The warning pauses the game on old man board 18 and sets hasBeenBoundaryWarned.
            yield return run.Until(() => run.Get<bool>("PauseState_isPaused"), 300);
            Assert.Equal(18, run.Get<int>("talkingIdx_oldMan"));
            Assert.True(run.Get<bool>("hasBeenBoundaryWarned"));
            // Confirm is sent only once filmCameraIdx is back at 0. It unpauses the game and
            // clears the old man's board.
            yield return run.Until(() => run.Get<int>("filmCameraIdx") == 0, 600);
            yield return run.Confirm();
            Assert.False(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));

            // Once only: still past 8000, the game does not pause again.
            yield return run.Wait(30);
            Assert.False(run.Get<bool>("PauseState_isPaused"));
            Assert.False(run.Hero.isDead);
            // Past 11000 he is out.
            place(run, 11050f);
            // This death brings no pause and no dialogue at once. Board 7 appears only after
            // gameStarted turns false.
            yield return run.Until(() => run.Hero.isDead, 300);
            // Death by type 10 rolls death animations 6 to 10, which trial plays as 2, 3 or 9 (11).
            object heroDeath = run.Get<IList>("DeathAnis").Cast<object>().Single(d => (bool)field(d, "isHero"));
            Assert.Contains((int)field(heroDeath, "aniType"), new[] { 2, 3, 9, 11 });
            Assert.False(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Until(() => !run.Get<bool>("gameStarted"), 600);
            Assert.Equal(7, run.Get<int>("talkingIdx_oldMan"));
        }

        // 7. A pad unplugged during play
        [Fact]
        public void AnUnpluggedPadPausesWithThePromptAndAOnAPadBringsBackThePauseMenu()
        {
            GameRun.Play(unplug);
        }

        static IEnumerable unplug(GameRun run)
        {
            yield return run.StartPlaying();
            // Detach disconnects run.Pad. Within 120 steps, the game pauses on old man board 17
            // with the hero's board hidden, and the reader clears foundPlayerIdx.
            run.Pad.Detach();
            yield return run.Until(() => run.Get<bool>("PauseState_isPaused"), 120);
            Assert.Equal(17, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
            Assert.False(run.Controller.foundPlayerIdx);
            // Thirty steps with no input leave board 17 in place.
            yield return run.Wait(30);
            Assert.Equal(17, run.Get<int>("talkingIdx_oldMan"));
            // After Attach and a short wait, A finds the player again. The prompt then becomes the
            // pause menu: still paused, hero board 18, selection 6.
            run.Pad.Attach();
            yield return run.Wait(10);
            yield return run.Confirm();
            Assert.True(run.Controller.foundPlayerIdx);
            Assert.True(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(18, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(6, run.Get<int>("talkingSelectionIdx"));
        }

        // 8. Trial and full version
        [Fact]
        public void TrialRemapsEnemiesWithoutItemBoxesAndTheFullVersionThanksAndOffersBoxes()
        {
            GameRun.Play(trialThenFull);
        }

        static IEnumerable trialThenFull(GameRun run)
        {
            yield return run.StartPlaying();
            // Once ten enemies are in play, each has enemyType 2, 4 or 6 while in trial.
            yield return run.Until(() => run.Enemies.Count >= 10, 600);
            Assert.All(run.Enemies, e => Assert.Contains(e.enemyType, new[] { 2, 4, 6 }));
            // Ten kills made: in trial no box comes.
            run.Set("killsCount", 10);
            yield return run.Wait(10);
            // Both counters at 0 show that no box was scheduled for the tenth kill.
            Assert.Equal(0, run.Get<int>("itemBoxObtainableCountdown"));
            Assert.Equal(0, run.Get<int>("itemBox_lastKillCount"));

            // The array is held by reference, so after trial ends its slots 0 and 17 can be
            // compared with the textures kept here. NotSame shows the game replaced them in the
            // same array.
            Texture2D[] boards = run.Get<Texture2D[]>("t_heroTalking");
            Texture2D trialStartBoard = boards[0], trialPausedQuitBoard = boards[17];
            // Within two steps of ending trial, TrialMode turns false, old man board 20 shows, and
            // the hero's board is hidden.
            Guide.SimulateTrialMode = false;
            yield return run.Wait(2);
            Assert.False(run.Get<bool>("TrialMode"));
            Assert.NotSame(trialStartBoard, boards[0]);
            Assert.NotSame(trialPausedQuitBoard, boards[17]);
            Assert.Equal(20, run.Get<int>("talkingIdx_oldMan"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
            // The box is offered at the middle of the arena; the hero is put there and takes it.
            yield return run.Until(() => run.Get<int>("itemBox_lastKillCount") == 10, 60);
            Assert.InRange(run.Get<int>("itemBoxObtainableCountdown"), 1, 600);
            int stars = run.Get<int>("ninjaStarsCount"), scrolls = run.Get<int>("scrollsCount");
            // With the hero at X = 0, the countdown reaching 0 within 120 steps marks the pickup.
            place(run, 0f);
            yield return run.Until(() => run.Get<int>("itemBoxObtainableCountdown") == 0, 120);
            int starsGot = run.Get<int>("ninjaStarsCount") - stars, scrollsGot = run.Get<int>("scrollsCount") - scrolls;
            // The box gives either 3 stars or 1 scroll, not both. The message reports what was
            // received.
            Assert.True(starsGot == 3 && scrollsGot == 0 || starsGot == 0 && scrollsGot == 1, starsGot + " stars, " + scrollsGot + " scrolls");
        }
    }
}
