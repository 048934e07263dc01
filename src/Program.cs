using System;

namespace Hypotenuse
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics and content resources when Run
            // returns.
            using (Game1 game = Start())
            {
                game.Run();
            }
        }

        /// <summary>
        /// Creates the game as it is started here: its art comes from the placeholder content
        /// manager in stubs/, which loads real built assets where they exist, and the stand-in
        /// pad in stubs/ plays the Xbox 360 gamepad from the keyboard.
        /// </summary>
        internal static Game1 Start()
        {
            Game1 game = new Game1();
            game.Content = new PlaceholderContent(game.Services, "Content");
            game.Components.Add(new StandInPad(game));
            return game;
        }
    }
}
