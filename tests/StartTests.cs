/*
 * Each test runs the game through GameRun.Play, which returns only after its script ends and the
 * game exits. Asserts after Play read the game's final state, while asserts inside a script read
 * it mid-run. Game fields are read by name through reflection with Get, so renaming a field in
 * Game1 makes Get throw here. Scripts build on GameRun's ToMainMenu and StartPlaying.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hypotenuse.Tests
{
    /// <summary>The start, the welcome, the first menu and pausing, played through the stand-in pad.</summary>
    public class StartTests
    {
        [Fact]
        public void TheGameStartsWithPlaceholderArtAndFadesIntoPlay()
        {
            // An array is enough as a script: Update walks its one Until, and the game exits as
            // soon as GameState reaches 2.
            GameRun run = GameRun.Play(r => new object[] { r.Until(() => r.Get<int>("GameState") == 2) });
            Assert.Equal(1f, run.Get<float>("fadeIn"));
        }

        [Fact]
        public void AOnThePadAtTheFirstPromptPicksThePlayer()
        {
            GameRun run = GameRun.Play(pickPlayer);
            Assert.True(run.Controller.foundPlayerIdx);
            Assert.Equal(3, run.Get<int>("talkingIdx_oldMan"));
        }

        static IEnumerable pickPlayer(GameRun run)
        {
            yield return run.Until(() => run.Get<int>("talkingIdx_oldMan") == 2);
            // Thirty idle frames show that the prompt neither picks a player nor moves on without
            // input.
            yield return run.Wait(30);
            Assert.False(run.Controller.foundPlayerIdx);
            Assert.Equal(2, run.Get<int>("talkingIdx_oldMan"));
            yield return run.Press(Buttons.A);
        }

        [Fact]
        public void TheMenuOpensTheEntryTheStickChose()
        {
            GameRun run = GameRun.Play(chooseSecondEntry);
            Assert.Equal(1, run.Get<int>("talkingSelectionIdx"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
            Assert.Equal(11, run.Get<int>("talkingIdx_oldMan"));
            Assert.False(run.Get<bool>("gameStarted"));
        }

        static IEnumerable chooseSecondEntry(GameRun run)
        {
            yield return run.ToMainMenu();
            // Stick down moves the choice to the second entry, index 1, which is checked before
            // confirming.
            yield return run.Choose(new Vector2(0, -1));
            Assert.Equal(1, run.Get<int>("talkingSelectionIdx"));
            yield return run.Confirm();
        }

        [Fact]
        public void TheFirstEntryConfirmedStartsTheGame()
        {
            GameRun run = GameRun.Play(r => new object[] { r.StartPlaying() });
            Assert.True(run.Get<bool>("gameStarted"));
            Assert.False(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(0, run.Get<int>("killsCount"));
            Assert.Equal(7, run.Get<int>("ninjaStarsCount"));
            Assert.Equal(3, run.Get<int>("scrollsCount"));
        }

        [Fact]
        public void StartPausesThePlayAndStartAgainResumesIt()
        {
            GameRun.Play(pauseAndResume);
        }

        static IEnumerable pauseAndResume(GameRun run)
        {
            yield return run.StartPlaying();
            // Press returns only after the game has read Start released, so the pause flag is
            // settled when it is checked.
            yield return run.Press(Buttons.Start);
            Assert.True(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(18, run.Get<int>("talkingIdx_hero"));
            yield return run.Press(Buttons.Start);
            Assert.False(run.Get<bool>("PauseState_isPaused"));
            Assert.Equal(-1, run.Get<int>("talkingIdx_hero"));
        }
    }
}
