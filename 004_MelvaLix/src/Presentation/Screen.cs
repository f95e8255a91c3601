/*
 * Base class for the game's screens. Each screen is a drawable game component with its own content
 * manager. TurnOn and TurnOff switch Enabled and Visible together, so a screen either updates and
 * draws or does neither.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace MelvaLix.Presentation
{
	internal abstract class Screen : DrawableGameComponent
	{
		private ContentManager _content;

        public Screen(MelvaLixGame game)
            : base(game)
        {
        }

        protected MelvaLixGame MelvaLixGame
        {
            // The constructor takes a MelvaLixGame, so this cast matches the game passed in.
            get { return (MelvaLixGame)this.Game; }
        }

        public virtual bool BlocksUpdate
        {
            get { return false; }
        }

        protected ContentManager ContentManager
        {
            // Null until Initialize creates it.
            get { return _content; }
        }

		public virtual void TurnOff()
		{
			this.Enabled = false;
			this.Visible = false;
		}

		public virtual void TurnOn()
		{
			this.Enabled = true;
			this.Visible = true;
		}

		public override void Initialize()
		{
			base.Initialize();

			// Each screen has its own manager, so its assets are cached and unloaded apart from
			// other screens.
			_content = new ContentManager(this.Game.Services);
		}

        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
            base.UnloadGraphicsContent(unloadAllContent);

            if (unloadAllContent)
            {
                // Unloads only when all content is being unloaded. Partial unloads keep the loaded
                // assets.
                this.ContentManager.Unload();
            }
        }
	}
}
