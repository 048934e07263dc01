using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time: SDL and the stand-in pad are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hypotenuse.Tests
{
    /// <summary>
    /// Runs the game as Program starts it, in its real loop under the test's Xvfb display, and steps
    /// a script once a frame, after the game's own update. A script yields null to wait a frame, or
    /// another script to run it first. The game exits when the script ends.
    /// </summary>
    class GameRun : GameComponent
    {
        static List<Game1> finished = new List<Game1>();
        public new readonly Game1 Game;
        public readonly StandInPad Pad;
        public int Frame;
        Stack<IEnumerator> steps = new Stack<IEnumerator>();

        GameRun(Game1 game) : base(game)
        {
            Game = game;
            Pad = game.Components.OfType<StandInPad>().Single();
        }

        /// <summary>Plays the script in trial mode, the stand-in's unpaid answer, unless it changes that.</summary>
        public static GameRun Play(Func<GameRun, IEnumerable> script)
        {
            Guide.SimulateTrialMode = true;
            Game1 game = Program.Start();
            GameRun run = new GameRun(game);
            try
            {
                run.steps.Push(script(run).GetEnumerator());
                game.Components.Add(run);
                game.Run();
            }
            finally
            {
                // Neither disposed nor let go: in one process, a game disposed or finalized
                // before the next one starts crashes SDL with Mesa (in X11_GL_DeleteContext,
                // SDL_Quit or X11_GL_LoadLibrary). The pad is unplugged so the next game's pad is
                // the only one.
                finished.Add(game);
                run.Pad.Detach();
                Guide.SimulateTrialMode = true;
            }
            Assert.Empty(run.steps);
            return run;
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            while (steps.Count > 0)
            {
                IEnumerator step = steps.Peek();
                if (!step.MoveNext())
                    steps.Pop();
                else if (step.Current is IEnumerable inner)
                    steps.Push(inner.GetEnumerator());
                else
                    return;
            }
            Game.Exit();
        }

        public T Get<T>(string field) { return (T)field_(field).GetValue(Game); }
        public void Set(string field, object value) { field_(field).SetValue(Game, value); }
        static FieldInfo field_(string name) { return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance); }

        public Hero Hero { get { return Get<Hero>("hero"); } }
        public ControlReader Controller { get { return Get<ControlReader>("controller"); } }
        public List<Enemy> Enemies { get { return Get<List<Enemy>>("Enemies"); } }

        /// <summary>Waits until the condition holds; fails the test when it does not within the frames given.</summary>
        public IEnumerable Until(Func<bool> condition, int frames = 20000)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < frames, "timed out after " + frames + " frames");
                yield return null;
            }
        }

        public IEnumerable Wait(int frames)
        {
            for (int i = 0; i < frames; i++)
                yield return null;
        }

        /// <summary>
        /// Holds the buttons until the game has read them pressed, then lets go until it reads
        /// them released. The pad's state changes only when SDL's events are read, once a tick,
        /// and a busy machine runs several updates a tick, so this waits on what GamePad reads.
        /// </summary>
        public IEnumerable Press(Buttons buttons)
        {
            Pad.Held |= buttons;
            yield return Until(() => GamePad.GetState(PlayerIndex.One).IsButtonDown(buttons));
            yield return null;
            Pad.Held &= ~buttons;
            yield return Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(buttons));
            yield return null;
        }

        /// <summary>Pushes the left stick that way and lets it go back to the middle, as Press does.</summary>
        public IEnumerable Flick(Vector2 left)
        {
            Pad.LeftStick = left;
            yield return Until(() => Vector2.Distance(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left, left) < 0.05f);
            yield return null;
            Pad.LeftStick = Vector2.Zero;
            yield return Until(() => GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Length() < 0.05f);
            yield return null;
        }

        /// <summary>Presses the button once the dialogue takes input again.</summary>
        public IEnumerable Answer(Buttons buttons)
        {
            yield return Until(() => Get<int>("talkingCounter") == 0);
            yield return Press(buttons);
        }

        public IEnumerable Confirm()
        {
            return Answer(Buttons.A);
        }

        /// <summary>Moves a menu's choice with the left stick once the dialogue takes input again.</summary>
        public IEnumerable Choose(Vector2 left)
        {
            yield return Until(() => Get<int>("talkingCounter") == 0);
            yield return Flick(left);
        }

        /// <summary>From the start through the old man's welcome to the first menu.</summary>
        public IEnumerable ToMainMenu()
        {
            yield return Until(() => Get<int>("talkingIdx_oldMan") == 2);
            yield return Confirm();
            yield return Until(() => Hero.Action == 0 && Get<int>("talkingIdx_oldMan") == 3);
            yield return Confirm();
            yield return Confirm();
            yield return Until(() => Get<int>("talkingIdx_hero") == 0 && Get<int>("talkingCounter") == 0);
        }

        /// <summary>
        /// From the first menu's first entry into play, until the hero takes the pad (the last
        /// line of talk still holds the controls).
        /// </summary>
        public IEnumerable StartPlaying()
        {
            yield return ToMainMenu();
            yield return Confirm();
            yield return Confirm();
            yield return Until(() => Get<bool>("gameStarted"));
            yield return Until(() => !Hero.IsOverridingControls);
        }
    }
}
