/*
 * Plays MelvaLix through its menu, loading screen and play state with simulated keys and mouse,
 * and checks its camera on its own. Start builds the game, fixes the pointer and steps past the
 * menu's opening delay. Selected identifies the highlighted item by its scale. Press holds a key
 * for one step and then waits out the throttle, so the next key registers. Tests that play the
 * game read the shared device's recorded sprites, primitives and render targets after each step.
 */
using System;
using System.Linq;
using MelvaLix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    public class MelvaLixTests
    {
        // Steps are 20 ms: 60 steps pass the menu's opening delay, 15 its throttle.
        private const int PastOpeningDelay = 60;
        private const int PastThrottle = 15;

        private static MelvaLixGame Start()
        {
            var game = new MelvaLixGame();
            game.StartUp();
            // The pointer starts at 640, 360, the centre of the 1280 × 720 screen seen later.
            Mouse.SetPosition(640, 360);
            Support.Step(game, PastOpeningDelay);
            return game;
        }

        /// <summary>
        /// The selected item pulses, so it is the one item not drawn at the plain scale; items are at
        /// y = 200, 350 and 500.
        /// </summary>
        private static float Selected(Game game)
        {
            return Support.Device(game).Sprites.Single(s => !s.Destination.HasValue && s.Scale != 0.75f).Position.Y;
        }

        private static void Press(Game game, Keys key)
        {
            Support.Hold(game, key);
            Support.Step(game, PastThrottle);
        }

        [Fact]
        public void MenuStartGoesThroughLoadingToPlayWithTheLevelAndLogo()
        {
            using (MelvaLixGame game = Start())
            {
                GraphicsDevice device = Support.Device(game);
                Assert.Equal(200, Selected(game));
                Press(game, Keys.Down);
                Assert.Equal(350, Selected(game));
                Press(game, Keys.Up);
                Assert.Equal(200, Selected(game));

                // Enter on the first item shows the loading screen in the same step, as one sprite
                // covering the whole 1280 × 720 screen.
                Support.Hold(game, Keys.Enter);
                Assert.Equal(new Rectangle(0, 0, 1280, 720), device.Sprites.Single().Destination);

                // On the next step play begins. The level is drawn from the camera's starting
                // point in the back leaf, which gives primitives from vertex 0 and vertex 0.
                Support.Step(game, 1);
                Assert.Equal(new[] { 0, 0 }, device.Primitives.Select(p => p.StartVertex));
                Assert.Equal(1280, device.BoundRenderTargets.Single().GetTexture().Width);
                // The scene is drawn into a 1280-wide render target, and its texture is then drawn
                // as the first sprite, with the logo second at 32, 18.
                Assert.Same(device.BoundRenderTargets.Single().GetTexture(), device.Sprites[0].Texture);
                Assert.Equal(new Vector2(32, 18), device.Sprites[1].Position);
            }
        }

        [Fact]
        public void WalkingForwardWithWCrossesIntoTheOtherLeaf()
        {
            using (MelvaLixGame game = Start())
            {
                Support.Hold(game, Keys.Enter);
                Support.Step(game, 1);
                GraphicsDevice device = Support.Device(game);
                Assert.Equal(new[] { 0, 0 }, device.Primitives.Select(p => p.StartVertex));

                // Thirty steps of W (0.6 s) carry the camera past the split at x = 100, so the
                // front leaf's wall is drawn from vertex 6.
                Support.Hold(game, Keys.W, 30);
                Assert.Equal(new[] { 6, 0 }, device.Primitives.Select(p => p.StartVertex));
            }
        }

        [Fact]
        public void SelectionIsThrottledAndClampedAtBothEnds()
        {
            using (MelvaLixGame game = Start())
            {
                // Up on the first item is clamped and stays at 200.
                Press(game, Keys.Up);
                Assert.Equal(200, Selected(game));

                // Holding Down for 14 steps, inside the throttle, moves the selection only once.
                Support.Hold(game, Keys.Down, PastThrottle - 1);
                Assert.Equal(350, Selected(game));
                Support.Step(game, PastThrottle);
                // Two more presses from 350 reach 500 and are then clamped there.
                Press(game, Keys.Down);
                Press(game, Keys.Down);
                Assert.Equal(500, Selected(game));
            }
        }

        [Fact]
        public void EscapeOrEnterOnCloseExits()
        {
            using (MelvaLixGame game = Start())
            {
                // Escape exits straight from the menu.
                Support.Hold(game, Keys.Escape);
                Assert.True(game.ExitRequested);
            }

            using (MelvaLixGame game = Start())
            {
                // Two presses move the selection to the third item at y = 500, where Enter exits.
                Press(game, Keys.Down);
                Press(game, Keys.Down);
                Assert.False(game.ExitRequested);
                Support.Hold(game, Keys.Enter);
                Assert.True(game.ExitRequested);
            }
        }

        [Fact]
        public void CameraFacesWhatItLooksAtAndTurnsWithThePointerOnlyWithFocus()
        {
            var camera = new Camera();
            camera.LookAt(new Vector3(1, 0, 0));
            Assert.Equal(Math.PI / 2, camera.Yaw, 5);
            Assert.Equal(0, camera.Pitch, 5);

            // The target (-1, 1, -1) has a length of √3 and a height of 1, so the pitch is
            // asin(1/√3) and the yaw points back and to the left at -3π/4.
            camera.LookAt(new Vector3(-1, 1, -1));
            Assert.Equal(-3 * Math.PI / 4, camera.Yaw, 5);
            Assert.Equal(Math.Asin(1 / Math.Sqrt(3)), camera.Pitch, 5);

            camera = new Camera();
            // Without focus, twenty updates with the pointer at 1000, 200 leave yaw and pitch at
            // zero.
            for (int i = 0; i < 20; ++i)
            {
                Mouse.SetPosition(1000, 200);
                camera.Update(0.02f, false);
            }
            Assert.Equal(0, camera.Yaw);
            Assert.Equal(0, camera.Pitch);

            // With focus, the same pointer position, right of and above the centre, lowers the yaw
            // and raises the pitch.
            for (int i = 0; i < 20; ++i)
            {
                Mouse.SetPosition(1000, 200);
                camera.Update(0.02f, true);
            }
            Assert.True(camera.Yaw < 0);
            Assert.True(camera.Pitch > 0);
        }
    }
}
