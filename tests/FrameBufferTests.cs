/*
 * Checks that FrameBuffer binds one render target per requested surface format when a frame
 * begins. It checks that those targets are resolved into textures the size of the device when the
 * frame ends. It also covers how many formats the constructor accepts, and how disposal releases
 * the targets and blocks later frames. The device is built at 800 × 600 and records its bound
 * targets, primitives and vertex declaration so they can be inspected.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using NorvoMex.GameFx;
using Xunit;

namespace Tests
{
    public class FrameBufferTests
    {
        [Fact]
        public void BeginFrameBindsOneTargetPerFormatAndEndFrameResolvesThemToTextures()
        {
            var device = new GraphicsDevice(800, 600);
            using (var frame = new FrameBuffer(device, new[] { SurfaceFormat.Color, SurfaceFormat.Bgr565 }))
            {
                frame.BeginFrame();
                // Two formats give two separate targets, not one shared target.
                Assert.Equal(2, device.BoundRenderTargets.Distinct().Count());
                FrameBuffer.DrawFullscreenQuad(device);
                // The vertex declaration used for the quad is already disposed once
                // DrawFullscreenQuad returns.
                Assert.True(device.VertexDeclaration.IsDisposed);
                Texture2D[] textures = frame.EndFrame();

                // Each format comes back as its own texture at the device's 800 × 600 size.
                Assert.Equal(2, textures.Distinct().Count());
                Assert.All(textures, t => Assert.Equal(new[] { 800, 600 }, new[] { t.Width, t.Height }));
                Assert.Throws<InvalidOperationException>(() => device.ResolveRenderTarget(1));
                // The full-screen quad is one triangle fan of two triangles, which covers the four
                // corners.
                Assert.Equal(PrimitiveType.TriangleFan, device.Primitives.Single().Type);
                Assert.Equal(2, device.Primitives.Single().PrimitiveCount);
            }
        }

        [Fact]
        public void FormatsMustNumberFromOneToTheDevicesRenderTargets()
        {
            var device = new GraphicsDevice(800, 600);
            Assert.Throws<ArgumentNullException>(() => new FrameBuffer(null, new[] { SurfaceFormat.Color }));
            // A null format array is reported as out of range, not as a null argument.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FrameBuffer(device, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => new FrameBuffer(device, new SurfaceFormat[0]));
            // Five formats are refused, while the next line shows that four are accepted.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FrameBuffer(device, Enumerable.Repeat(SurfaceFormat.Color, 5).ToArray()));
            new FrameBuffer(device, Enumerable.Repeat(SurfaceFormat.Color, 4).ToArray()).Dispose();
        }

        [Fact]
        public void DisposeReleasesTheTargetsAndRefusesLaterFrames()
        {
            var device = new GraphicsDevice(800, 600);
            var frame = new FrameBuffer(device, new[] { SurfaceFormat.Color });
            frame.BeginFrame();
            frame.Dispose();
            // A second Dispose is allowed and does not throw.
            frame.Dispose();

            // The target bound by BeginFrame is released even though the frame was never ended.
            Assert.True(device.BoundRenderTargets.Single().IsDisposed);
            Assert.Throws<ObjectDisposedException>(() => frame.BeginFrame());
            Assert.Throws<ObjectDisposedException>(() => frame.EndFrame());
        }
    }
}
