/*
 * Draws the in-game logo over the play view. The play screen turns this overlay on and off along
 * with its own visibility.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Presentation
{
    internal sealed class PlayStatusScreen : Screen
    {
        private SpriteBatch _spriteBatch;

        public PlayStatusScreen(MelvaLixGame game)
            : base(game)
        {
            // Components with a lower draw order draw before this overlay, so the logo appears on
            // top of them.
            this.DrawOrder = 200;
            this.UpdateOrder = 200;
        }

        public override void Initialize()
        {
            base.Initialize();

            _spriteBatch = new SpriteBatch(this.GraphicsDevice);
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

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            var logo = ContentManager.Load<Texture2D>(@"Content\Graphics\In-Game Logo");
            _spriteBatch.Begin();
            // Drawn at its natural size, with its top-left corner 32 pixels from the left and 18
            // from the top.
            _spriteBatch.Draw(logo, new Vector2(32, 18), Color.White);
            _spriteBatch.End();
        }
    }
}
