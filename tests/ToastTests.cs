/*
 * Checks the AcheivementToast component in a bare game. StartToast registers a device manager and
 * adds the toast before StartUp, so the component starts together with the game. Queued messages
 * are shown one at a time, measured and centred near the bottom of the 800 × 600 view, and each
 * one plays a cue. The guide-bar icon is flipped according to the player's index, while the logo
 * icon is not.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using NorvoMex.GameFx;
using Xunit;

namespace Tests
{
    public class ToastTests
    {
        /// <summary>
        /// These source rectangles pick out each icon's sprite among all the sprites drawn.
        /// </summary>
        private static readonly Rectangle GuideBars = new Rectangle(3, 48, 34, 34);
        private static readonly Rectangle XboxLogo = new Rectangle(41, 49, 34, 34);

        private static Game StartToast(out AcheivementToast toast)
        {
            var game = new Game();
            new GraphicsDeviceManager(game);
            toast = new AcheivementToast(game);
            game.Components.Add(toast);
            game.StartUp();
            return game;
        }

        [Fact]
        public void MessagesShowOneAtATimeMeasuredAndCentredWithTheCue()
        {
            AcheivementToast toast;
            using (Game game = StartToast(out toast))
            {
                // PlayedCues is static and shared, so it is cleared first and holds only this
                // test's cues.
                SoundBank.PlayedCues.Clear();
                toast.Enqueue("Hello", "A longer description");
                toast.Enqueue("Second", "Next");
                Support.Step(game, 60);

                // Title 5 × 9 = 45 px, description 20 × 7 = 140 px: the title is pushed 47 px right.
                // The box sits at x = 400 - (70 + 20 + 30 + 14) = 266 and y = 600 - 60 - 45 = 495.
                GraphicsDevice device = Support.Device(game);
                Assert.Equal(new[] { "Hello", "A longer description" }, device.Strings.Select(s => s.Text));
                Assert.Equal(new Vector2(266 + 60 + 20 + 47, 498), device.Strings[0].Position);
                Assert.Equal(new Vector2(266 + 60 + 20, 515), device.Strings[1].Position);
                // The background box is 180 px wide: the 140 px description plus 40.
                Assert.Contains(device.Sprites, s => s.Destination.HasValue && s.Destination.Value.Width == 140 + 40);
                Assert.Equal(new[] { "Acheivement Unlocked" }, SoundBank.PlayedCues);

                // The 510th draw reaches 8.5 s and ends the first; the next step starts the second.
                Support.Step(game, 451);
                Assert.Equal(new[] { "Second", "Next" }, device.Strings.Select(s => s.Text));
                // The second message plays its own cue as it starts, bringing the count to two.
                Assert.Equal(2, SoundBank.PlayedCues.Count);
            }
        }

        [Theory]
        [InlineData(PlayerIndex.One, SpriteEffects.None)]
        [InlineData(PlayerIndex.Two, SpriteEffects.FlipHorizontally)]
        [InlineData(PlayerIndex.Three, SpriteEffects.FlipVertically)]
        [InlineData(PlayerIndex.Four, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically)]
        public void GuideBarsFlipPerPlayerWhileTheXboxLogoNeverDoes(PlayerIndex player, SpriteEffects flip)
        {
            AcheivementToast toast;
            using (Game game = StartToast(out toast))
            {
                toast.Enqueue("Title", "Description", player);
                Support.Step(game, 60);

                GraphicsDevice device = Support.Device(game);
                // Players one to four map to no flip, horizontal, vertical and both.
                Assert.Equal(flip, device.Sprites.Single(s => s.Source.Equals(GuideBars)).Effects);
                Assert.Equal(SpriteEffects.None, device.Sprites.Single(s => s.Source.Equals(XboxLogo)).Effects);
            }
        }
    }
}
