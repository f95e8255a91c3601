/*
 * Shows a full-screen loading image. On its first enabled Update, it switches to the play screen
 * and turns itself off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Presentation
{
	internal sealed class LoadingScreen : Screen
	{
		private SpriteBatch _spriteBatch;

		public LoadingScreen(MelvaLixGame game)
            : base(game)
		{
		}

		public override void Initialize()
		{
			base.Initialize();

			// Created after base.Initialize, once GraphicsDevice is available.
			_spriteBatch = new SpriteBatch(this.GraphicsDevice);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The null check and reset make a second Dispose do nothing.
			if (_spriteBatch != null)
			{
				_spriteBatch.Dispose();
				_spriteBatch = null;
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

            // Turning the play screen on makes it visible, and its visibility handler loads the
            // level and camera.
            this.MelvaLixGame.PlayScreen.TurnOn();
            this.TurnOff();
		}

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            
            // Stretched across the whole viewport, whatever the image size.
            var background = this.ContentManager.Load<Texture2D>(@"Content\Graphics\Loading");
			_spriteBatch.Begin();
			var screenRectangle = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
			_spriteBatch.Draw(background, screenRectangle, Color.White);
			_spriteBatch.End();
        }
	}
}
