/*
 * Checks that ControlReader reports a controller fault only after a player index has been found
 * and its stored pad snapshot is disconnected. A fresh reader reports nothing. Setting
 * foundPlayerIdx makes the check report a fault and set errorFoundWithController. After
 * resetControllerErrors, writing a connected snapshot makes the check report nothing again.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hypotenuse.Tests
{
    public class ControlReaderTests
    {
        [Fact]
        public void MalfunctionIsReportedOnlyOnceAPlayerWasFoundAndTheSnapshotIsDisconnected()
        {
            ControlReader controller = new ControlReader();
            Assert.False(controller.checkForControllerMalfunc());
            Assert.False(controller.errorFoundWithController);

            controller.foundPlayerIdx = true;
            Assert.True(controller.checkForControllerMalfunc());
            Assert.True(controller.errorFoundWithController);

            controller.resetControllerErrors();
            // This XNA GamePadState constructor marks the state as connected, so the check below
            // sees a live pad.
            GamePadState connected = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
            // gamePadListener is private, so the snapshot is written through reflection.
            typeof(ControlReader).GetField("gamePadListener", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, connected);
            Assert.False(controller.checkForControllerMalfunc());
            Assert.False(controller.errorFoundWithController);
        }
    }
}
