/*
 * Runs the main menu. Update reads the gamepad and keyboard and moves the highlight among three
 * items under a rate limit. It exits the game or switches to the loading screen when an item is
 * confirmed. Draw paints the background and the three item images, and the selected item pulses in
 * size. _lastInput holds the real time of the last accepted move. TurnOn clears it, so each new
 * showing starts with a longer wait before input counts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MelvaLix.Presentation
{
	internal sealed class MenuScreen : Screen
	{
		private enum MenuItem
		{
			Start,
			Options,
			Close,
		}

		/// <summary>
		/// Added to the time at which the screen first updates. Combined with InputDelay, input
		/// counts only 1.05 seconds after the menu appears.
		/// </summary>
		private const float FirstInputDelay = 0.75f;
		/// <summary>
		/// Minimum seconds between accepted moves, so a held direction steps once every 0.3
		/// seconds.
		/// </summary>
		private const float InputDelay = 0.3f;

		private SpriteBatch _spriteBatch;
		private MenuItem _selectedMenuItem;
		/// <summary>
		/// Null means the screen has not updated since it was turned on.
		/// </summary>
		private float? _lastInput;

		public MenuScreen(MelvaLixGame game)
			: base(game)
		{
			// Components with a lower draw order draw before this menu, and the status overlay at
			// 200 draws after it.
			this.DrawOrder = 100;
			this.UpdateOrder = 100;
		}

		public override void Initialize()
		{
			base.Initialize();

			_spriteBatch = new SpriteBatch(this.GraphicsDevice);

			_selectedMenuItem = MenuItem.Start;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (_spriteBatch != null)
			{
				_spriteBatch.Dispose();
				_spriteBatch = null;
			}
		}

		public override void TurnOn()
		{
			base.TurnOn();

			_lastInput = null;
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			GamePadState gamepadState = this.MelvaLixGame.CurrentGamePadState;
			KeyboardState keyboardState = Keyboard.GetState();

			// Initialize the input cache, if needed.
			if (!_lastInput.HasValue)
			{
				// Real time, as the throttle check and later stamps use.
				_lastInput = (float)gameTime.TotalRealTime.TotalSeconds + FirstInputDelay;
			}

            // Throttle input. Minimum delay between input.
            if (gameTime.TotalRealTime.TotalSeconds - _lastInput.Value < InputDelay)
            {
                // Skips all input, including exit, while under 0.3 seconds have passed. For
                // example, a first update at T=10 stores 10.75, so input is ignored until T
                // reaches 11.05.
                return;
            }

            // Exit does not stamp _lastInput, so the checks below still run in this update.
            if (gamepadState.Buttons.Back == ButtonState.Pressed || keyboardState.IsKeyDown(Keys.Escape))
            {
                this.Game.Exit();
            }

			if (gamepadState.ThumbSticks.Left.Y < -0.5f ||
				gamepadState.ThumbSticks.Right.Y < -0.5f ||
				gamepadState.DPad.Down == ButtonState.Pressed ||
				keyboardState.IsKeyDown(Keys.Down))
			{
				// Clamped to the last item, Close, so a held direction stops at the end rather than
				// wrapping.
				_selectedMenuItem = (MenuItem)Math.Min((int)MenuItem.Close, (int)_selectedMenuItem + 1);
                // Only moves record the time, which is what spaces repeated moves by the throttle.
                _lastInput = (float)gameTime.TotalRealTime.TotalSeconds;
			}

			// Checked after down, so holding both directions applies both in one update.
			if (gamepadState.ThumbSticks.Left.Y > 0.5f ||
				gamepadState.ThumbSticks.Right.Y > 0.5f ||
				gamepadState.DPad.Up == ButtonState.Pressed ||
				keyboardState.IsKeyDown(Keys.Up))
			{
				// Clamped at Start, so holding up stops at the first item.
				_selectedMenuItem = (MenuItem)Math.Max((int)MenuItem.Start, (int)_selectedMenuItem - 1);
                _lastInput = (float)gameTime.TotalRealTime.TotalSeconds;
			}

			if (gamepadState.Buttons.A == ButtonState.Pressed ||
				gamepadState.Buttons.Start == ButtonState.Pressed ||
				keyboardState.IsKeyDown(Keys.Enter))
			{
                if (_selectedMenuItem == MenuItem.Close)
                {
                    this.Game.Exit();
                }

                if (_selectedMenuItem == MenuItem.Start)
                {
                    // Returns at once, so this screen does no more input work after switching.
                    this.MelvaLixGame.LoadingScreen.TurnOn();
                    this.TurnOff();
                    return;
                }
			}
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);

            // Cleared first, so nothing from an earlier frame shows around the background.
            this.GraphicsDevice.Clear(Color.Black);

            // Draw the background.
            var background = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Loading");
            _spriteBatch.Begin();
            var screenRectangle = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            _spriteBatch.Draw(background, screenRectangle, Color.White);
            _spriteBatch.End();
			
			// ContentManager caches loaded assets by name, so these per-frame loads return the
			// same textures after the first time.
			var startNormal = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Start-Normal");
			var startActive = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Start-Active");

			var optionsNormal = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Options-Normal");
			var optionsActive = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Options-Active");

			var exitNormal = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Close-Normal");
			var exitActive = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Close-Active");


			// The origin comes from the active image's centre, using integer halves, and the
			// normal image uses it too. Both versions therefore scale about the same point.
			var startOrigin = new Vector2(startActive.Width / 2, startActive.Height / 2);
			var optionsOrigin = new Vector2(optionsActive.Width / 2, optionsActive.Height / 2);
			var exitOrigin = new Vector2(exitActive.Width / 2, exitActive.Height / 2);

			// Items are centred horizontally at heights 200, 350 and 500, 150 pixels apart.
			var startPosition = new Vector2(this.GraphicsDevice.Viewport.Width / 2, 200);
			var optionsPosition = new Vector2(this.GraphicsDevice.Viewport.Width / 2, 350);
			var exitPosition = new Vector2(this.GraphicsDevice.Viewport.Width / 2, 500);

            var scale = 0.75f;
            // Pulses between 0.7125 and 0.7875, which is 0.75 ±5%, with a period of 2π/3, about
            // 2.1 seconds.
            var animatedScale = scale + scale * (float)Math.Sin(gameTime.TotalRealTime.TotalSeconds * 3) * 0.05f;
			
			_spriteBatch.Begin();
			
			// Start
			if (_selectedMenuItem == MenuItem.Start)
			{
				// The selected item uses its active image at the pulsing scale. The other items
				// use their normal image at a fixed 0.75.
				_spriteBatch.Draw(
					startActive, startPosition, null, Color.White,
					0, startOrigin, animatedScale, SpriteEffects.None, 1);
			}
			else
			{
				_spriteBatch.Draw(
					startNormal, startPosition, null, Color.White,
					0, startOrigin, scale, SpriteEffects.None, 1);
			}
			
			// Options
			if (_selectedMenuItem == MenuItem.Options)
			{
				_spriteBatch.Draw(
					optionsActive, optionsPosition, null, Color.White,
					0, optionsOrigin, animatedScale, SpriteEffects.None, 1);
			}
			else
			{
				_spriteBatch.Draw(
					optionsNormal, optionsPosition, null, Color.White,
					0, optionsOrigin, scale, SpriteEffects.None, 1);
			}
			
			// Exit
			if (_selectedMenuItem == MenuItem.Close)
			{
				_spriteBatch.Draw(
					exitActive, exitPosition, null, Color.White,
					0, exitOrigin, animatedScale, SpriteEffects.None, 1);
			}
			else
			{
				_spriteBatch.Draw(
					exitNormal, exitPosition, null, Color.White,
					0, exitOrigin, scale, SpriteEffects.None, 1);
			}

			_spriteBatch.End();
		}
	}
}
