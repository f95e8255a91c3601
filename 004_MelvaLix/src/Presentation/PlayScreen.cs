/*
 * Runs the in-game view. When it becomes visible, it loads the level, builds a new camera and
 * turns on the status overlay. Each Update moves the camera from input. Each Draw renders the
 * level into an offscreen render target and then copies that image to the back buffer with a
 * sprite batch. The level and camera exist only after the screen first becomes visible, and Update
 * and Draw depend on them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MelvaLix.Framework;
using WinForms = System.Windows.Forms;

namespace MelvaLix.Presentation
{
	internal sealed class PlayScreen : Screen
	{
		private const float FootStepInterval = 124;
		/// <summary>
		/// The render-target slot used for binding, resolving and unbinding the diffuse map.
		/// </summary>
		private const int DiffuseMapIndex = 0;

		private Level _level;
		private Camera _camera;
		private SpriteBatch _spriteBatch;
		private RenderTarget2D _diffuseMap;

		public PlayScreen(MelvaLixGame game)
			: base(game)
		{
		}

		public override void Initialize()
		{
			base.Initialize();

			_spriteBatch = new SpriteBatch(this.GraphicsDevice);

            var presentParams = this.GraphicsDevice.PresentationParameters;
            // Sized to the back buffer with one mip level. The copy at Vector2.Zero therefore
            // covers the screen pixel for pixel.
            _diffuseMap = new RenderTarget2D(
                this.GraphicsDevice, 
                presentParams.BackBufferWidth,
                presentParams.BackBufferHeight,
                1, SurfaceFormat.Color);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (_spriteBatch != null)
			{
				_spriteBatch.Dispose();
				_spriteBatch = null;
			}

            if (_diffuseMap != null)
            {
                _diffuseMap.Dispose();
                _diffuseMap = null;
            }
		}

        protected override void OnVisibleChanged(object sender, EventArgs args)
        {
            base.OnVisibleChanged(sender, args);

            // Runs on every showing, so each return to this screen reloads resources and resets
            // the camera.
            if (this.Visible)
            {
                this.MelvaLixGame.PlayStatusScreen.TurnOn();

                this.LoadResources();
            }
            else
            {
                this.MelvaLixGame.PlayStatusScreen.TurnOff();
            }
        }

        public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

            // Focus comes from the WinForms form behind the game window. The camera re-centres the
            // mouse only while the window has focus.
            var gameForm = WinForms.Control.FromHandle(this.Game.Window.Handle) as WinForms.Form;
            var hasFocus = gameForm.Focused;

            _camera.Update((float)gameTime.ElapsedGameTime.TotalSeconds, hasFocus);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);

			// Matrix transform.
			var standardEffect = this.ContentManager.Load<Effect>(@"Content\Effects\Standard");
			// The shaders get only view times projection, with no world matrix, so geometry is
			// drawn in world coordinates.
			standardEffect.Parameters["WorldViewProjection"].SetValue(_camera.View * _camera.Projection);

			var terrainEffect = this.ContentManager.Load<Effect>(@"Content\Effects\Terrain");
			terrainEffect.Parameters["WorldViewProjection"].SetValue(_camera.View * _camera.Projection);

            // Bind the diffuse map.
            this.GraphicsDevice.SetRenderTarget(DiffuseMapIndex, _diffuseMap);
            {
                this.GraphicsDevice.Clear(Color.CornflowerBlue);

                // Draw the level geometry with the depth buffer enabled.
                _level.Draw(_camera.Position, _camera.Frustum);
            }
            // The target is resolved before it is unbound, so GetTexture below returns this
            // frame's image.
            this.GraphicsDevice.ResolveRenderTarget(DiffuseMapIndex);
            this.GraphicsDevice.SetRenderTarget(DiffuseMapIndex, null);

            this.GraphicsDevice.Clear(Color.Black);

            // With no blending, the image is copied as it is. SaveState restores the device state
            // when End is called.
            _spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            {
                _spriteBatch.Draw(_diffuseMap.GetTexture(), Vector2.Zero, Color.White);
            }
            _spriteBatch.End();
		}

		private void LoadResources()
		{
			_level = this.ContentManager.Load<Level>(@"Content\Test02");

			_camera = new Camera();
			_camera.Initialize(this.GraphicsDevice);

            // Looks up entities by class name. Both must be found before they are used to place
            // the camera.
            var cameraPositionEntity = _level.FindEntityByClassname("CameraPosition");
            var cameraTargetEntity = _level.FindEntityByClassname("CameraTarget");

            if (cameraPositionEntity != null && cameraTargetEntity != null)
            {
                _camera.Position = cameraPositionEntity.Position;
                _camera.LookAt(cameraTargetEntity.Position);
            }
            
            _camera.Position = new Vector3(0, 800, 0);
            _camera.LookAt(new Vector3(1, 800, 0));
		}
	}
}
