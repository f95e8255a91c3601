/*
 * Drives the demo game in fixed steps and checks what it draws. The first frame clears to
 * cornflower blue and shows the first toast's two lines. Holding P queues a second message, which
 * is shown once the first has run out. Pressing Back on the first pad then requests an exit.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoMex.GameFx_Demo;
using Xunit;

namespace Tests
{
    public class DemoTests
    {
        [Fact]
        public void DemoShowsTheFirstToastQueuesAnotherOnPAndExitsOnBack()
        {
            using (var game = new DemoGame())
            {
                game.StartUp();
                Support.Step(game, 1);
                GraphicsDevice device = Support.Device(game);
                Assert.Equal(Color.CornflowerBlue, device.Clears.Single());
                Assert.Equal(new[] { "Press 'P' for another message", "Look! I'm on line two!" }, device.Strings.Select(s => s.Text));

                // Holding P for one step queues the message behind the toast already showing.
                Support.Hold(game, Keys.P);
                // The first toast ends after 8.5 s of draws at 60 a second; the P message follows.
                Support.Step(game, 510);
                Assert.Equal(new[] { "You've pressed 'P'!", "200 points for you!" }, device.Strings.Select(s => s.Text));

                GamePad.SetState(PlayerIndex.One, new GamePadState { Buttons = new GamePadButtons { Back = ButtonState.Pressed } });
                // Pad state is shared by every game, so it is cleared again even if the step
                // throws.
                try
                {
                    Support.Step(game, 1);
                }
                finally
                {
                    GamePad.SetState(PlayerIndex.One, new GamePadState());
                }
                Assert.True(game.ExitRequested);
            }
        }
    }
}
