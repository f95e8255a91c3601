using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Keyboard, mouse and pad are shared by every game, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Support
    {
        public static GraphicsDevice Device(Game game)
        {
            return ((IGraphicsDeviceService)game.Services.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
        }

        /// <summary>
        /// Runs steps as Run does, with real time passing at the fixed step.
        /// </summary>
        public static void Step(Game game, int steps)
        {
            for (int i = 0; i < steps; ++i)
            {
                game.Tick(game.TargetElapsedTime);
            }
        }

        /// <summary>
        /// Holds the key in the game window for the given steps, then lets it go.
        /// </summary>
        public static void Hold(Game game, Keys key, int steps = 1)
        {
            Keyboard.Press(key);
            try
            {
                Step(game, steps);
            }
            finally
            {
                Keyboard.Release(key);
            }
        }
    }
}
