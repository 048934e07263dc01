// Stand-in for the Xbox 360 gamer services (Microsoft.Xna.Framework.GamerServices), which
// MonoGame does not have. It holds only what the game calls. There is no marketplace or Guide
// overlay here: the game is never bought, so it stays in trial mode, and only a test's own call to
// SimulateTrialMode may say otherwise.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Stand-in for the component that pumps the gamer services; it has nothing to pump.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    /// <summary>Stand-in for the Xbox Guide: unpaid, with no overlay.</summary>
    public static class Guide
    {
        /// <summary>Set by tests only; nothing here buys the game.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>No Guide overlay exists here, so it is never shown.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>No marketplace exists here: nothing is bought.</summary>
        public static void ShowMarketplace(PlayerIndex player) { }

        /// <summary>No sign-in exists here.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly) { }
    }

    public class GamerPrivilegeException : Exception { }
}
