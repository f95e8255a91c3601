/*
 * Adds nothing to the base screen, since Update and Draw only call the base methods.
 */
using Microsoft.Xna.Framework;

namespace MelvaLix.Presentation
{
    internal sealed class PauseScreen : Screen
    {
        public PauseScreen(MelvaLixGame game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
