/*
 * Runs a demo that clears the screen each frame and shows two-line messages through a toast
 * component. One message is queued at startup, and another each time P goes from up to down; the
 * gamepad Back button exits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoMex.GameFx;

namespace NorvoMex.GameFx_Demo
{
    public class DemoGame : Game
    {
        private GraphicsDeviceManager _graphics;
        private KeyboardState _last;
        private Toast _toast;

        public DemoGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            // Taking the first snapshot here means a P key already held at startup does not count
            // as a press.
            _last = Keyboard.GetState();

            // Create, initialize, and add our toast system to the game.
            _toast = new AcheivementToast(this);
            _toast.DrawOrder = 50;
            Components.Add(_toast);

            _toast.Enqueue("Press 'P' for another message", "Look! I'm on line two!");
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed) Exit();

            KeyboardState cur = Keyboard.GetState();
            // Only the up-to-down transition counts, so holding P queues just one message.
            if (_last.IsKeyUp(Keys.P) && cur.IsKeyDown(Keys.P))
            {
                _toast.Enqueue("You've pressed 'P'!", "200 points for you!");
            }

            _last = cur;
        }

        protected override void Draw(GameTime gameTime)
        {
            _graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            // Called after Clear so that added components, including the toast, draw over the
            // background.
            base.Draw(gameTime);
        }
    }
}
