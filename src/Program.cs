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
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
