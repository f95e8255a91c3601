/*
 * Renders a frame into one or more off-screen targets sized to the back buffer and returns their
 * contents as textures. The constructor creates one target for each surface format. BeginFrame
 * binds the targets to device slots in order, the caller draws, and EndFrame resolves each slot
 * into a texture. DrawFullscreenQuad uses no instance state.
 */
namespace NorvoMex.GameFx
{
	using System;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	public sealed class FrameBuffer
		: IDisposable
	{
		private bool _isDisposed;
		private readonly GraphicsDevice _device;
		private readonly RenderTarget2D[] _targets;
		private readonly Texture2D[] _textures;
		public FrameBuffer(GraphicsDevice device, SurfaceFormat[] formats)
		{
			if (device == null) throw new ArgumentNullException("device");
			// At least one format is required, and no more than the device can bind at once.
			if (formats == null || formats.Length < 1 || formats.Length > device.GraphicsDeviceCapabilities.NumberSimultaneousRenderTargets)
				throw new ArgumentOutOfRangeException("formats", String.Format("{0} Formats specified ({1} Render target(s) supported)", formats == null ? 0 : formats.Length, device.GraphicsDeviceCapabilities.NumberSimultaneousRenderTargets));
			this._device = device;
			PresentationParameters pp = device.PresentationParameters;
			int width = pp.BackBufferWidth, height = pp.BackBufferHeight;
			this._targets = new RenderTarget2D[formats.Length];
			this._textures = new Texture2D[formats.Length];
			for (int i = 0; i < this._targets.Length; ++i)
				this._targets[i] = new RenderTarget2D(device, width, height, 1, formats[i]);
		}
		public void BeginFrame()
		{
			if (this._isDisposed)
				throw new ObjectDisposedException("FrameBuffer");
			for (int i = 0; i < this._targets.Length; ++i)
				this._device.SetRenderTarget(i, this._targets[i]);
		}
		public static void DrawFullscreenQuad(GraphicsDevice device)
		{
			VertexPositionTexture[] verts = new VertexPositionTexture[] {
				new VertexPositionTexture(new Vector3(-1,  1, 0), new Vector2(0, 0)),
				new VertexPositionTexture(new Vector3( 1,  1, 0), new Vector2(1, 0)),
				new VertexPositionTexture(new Vector3( 1, -1, 0), new Vector2(1, 1)),
				new VertexPositionTexture(new Vector3(-1, -1, 0), new Vector2(0, 1)),
			};
			using (VertexDeclaration declaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements))
			{
				device.VertexDeclaration = declaration;
				// A fan of four vertices gives two triangles that cover the whole viewport.
				device.DrawUserPrimitives(PrimitiveType.TriangleFan, verts, 0, 2);
			}
		}
		/// <summary>
		/// The same array is returned on every call and is overwritten by the next EndFrame.
		/// </summary>
		public Texture2D[] EndFrame()
		{
			if (this._isDisposed)
				throw new ObjectDisposedException("FrameBuffer");
			for (int i = 0; i < this._targets.Length; ++i)
			{
				this._device.ResolveRenderTarget(i);
				this._textures[i] = this._targets[i].GetTexture();
				// Unbinding each slot after resolving it lets the textures be sampled in later
				// passes.
				this._device.SetRenderTarget(i, null);
			}
			return this._textures;
		}
		public void Dispose()
		{
			// The guard makes repeated Dispose calls harmless.
			if (!this._isDisposed)
			{
				foreach (RenderTarget2D target in this._targets)
				{
					if (target != null && !target.IsDisposed)
						target.Dispose();
				}
			}
			this._isDisposed = true;
		}
	}
}
