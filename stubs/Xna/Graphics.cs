// A stand-in for XNA Framework 2.0: a graphics device that rasterises nothing. It checks what a
// device would and keeps a record of what it was asked to draw in the latest frame.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color,
        Bgr565,
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineList = 2,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5,
        TriangleFan = 6,
    }

    public enum SaveStateMode
    {
        None,
        SaveState,
    }

    public enum VertexElementFormat
    {
        Vector2,
        Vector3,
        Vector4,
    }

    public enum VertexElementMethod
    {
        Default,
    }

    public enum VertexElementUsage
    {
        Position,
        Normal,
        TextureCoordinate,
        Tangent,
        Binormal,
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public struct Color
    {
        internal readonly byte R;
        internal readonly byte G;
        internal readonly byte B;
        internal readonly byte A;

        private Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(Vector4 vector)
            : this(ToByte(vector.X), ToByte(vector.Y), ToByte(vector.Z), ToByte(vector.W))
        {
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        public static Color CornflowerBlue
        {
            get { return new Color(100, 149, 237, 255); }
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, value)) * 255f);
        }
    }

    public struct Viewport
    {
        public int Width;
        public int Height;
    }

    public sealed class PresentationParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
    }

    public sealed class GraphicsDeviceCapabilities
    {
        /// <summary>
        /// Fixed at 4 in this stub; XNA reports the count the hardware supports.
        /// </summary>
        public int NumberSimultaneousRenderTargets
        {
            get { return 4; }
        }
    }

    /// <summary>
    /// The vertex buffer bound to one stream.
    /// </summary>
    public sealed class VertexStream
    {
        internal VertexBuffer Source;

        /// <summary>
        /// This stub ignores offsetInBytes and vertexStride and only keeps the buffer, whereas XNA
        /// binds the buffer at that offset with that stride.
        /// </summary>
        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
        {
            if (vertexBuffer != null)
            {
                vertexBuffer.ThrowIfDisposed();
            }
            Source = vertexBuffer;
        }
    }

    public sealed class VertexStreamCollection
    {
        /// <summary>
        /// Only stream 0 exists here, so any other index throws IndexOutOfRangeException; XNA's
        /// collection has an entry for each stream the device supports.
        /// </summary>
        private readonly VertexStream[] _streams = { new VertexStream() };

        public VertexStream this[int index]
        {
            get { return _streams[index]; }
        }
    }

    /// <summary>
    /// One call to DrawPrimitives or DrawUserPrimitives; Source is null for user primitives.
    /// </summary>
    internal struct DrawnPrimitives
    {
        public PrimitiveType Type;
        public int StartVertex;
        public int PrimitiveCount;
        public VertexBuffer Source;
    }

    public sealed class GraphicsDevice
    {
        private readonly GraphicsDeviceCapabilities _capabilities = new GraphicsDeviceCapabilities();
        private readonly PresentationParameters _presentation = new PresentationParameters();
        private readonly VertexStreamCollection _vertices = new VertexStreamCollection();
        private readonly RenderTarget2D[] _renderTargets;

        // The record of the latest frame.
        internal readonly List<Color> Clears = new List<Color>();
        internal readonly List<DrawnSprite> Sprites = new List<DrawnSprite>();
        internal readonly List<DrawnString> Strings = new List<DrawnString>();
        internal readonly List<DrawnPrimitives> Primitives = new List<DrawnPrimitives>();
        internal readonly List<RenderTarget2D> BoundRenderTargets = new List<RenderTarget2D>();

        /// <summary>
        /// The colour the back buffer was last cleared to, which the window shows.
        /// </summary>
        internal Color? BackBufferColor;

        internal GraphicsDevice(int width, int height)
        {
            _renderTargets = new RenderTarget2D[_capabilities.NumberSimultaneousRenderTargets];
            Reset(width, height);
        }

        public Viewport Viewport
        {
            get { return new Viewport { Width = _presentation.BackBufferWidth, Height = _presentation.BackBufferHeight }; }
        }

        public PresentationParameters PresentationParameters
        {
            get { return _presentation; }
        }

        public GraphicsDeviceCapabilities GraphicsDeviceCapabilities
        {
            get { return _capabilities; }
        }

        public VertexDeclaration VertexDeclaration { get; set; }

        public VertexStreamCollection Vertices
        {
            get { return _vertices; }
        }

        internal void Reset(int width, int height)
        {
            _presentation.BackBufferWidth = width;
            _presentation.BackBufferHeight = height;
        }

        /// <summary>
        /// Starts a new frame's record, dropping the previous one.
        /// </summary>
        internal void BeginFrame()
        {
            Clears.Clear();
            Sprites.Clear();
            Strings.Clear();
            Primitives.Clear();
            BoundRenderTargets.Clear();
        }

        /// <summary>
        /// Nothing is filled in this stub. The colour is recorded, and it becomes BackBufferColor
        /// only while no target is bound at index 0. XNA fills the bound surface with it.
        /// </summary>
        public void Clear(Color color)
        {
            Clears.Add(color);
            if (_renderTargets[0] == null)
            {
                BackBufferColor = color;
            }
        }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            CheckRenderTargetIndex(renderTargetIndex);
            if (renderTarget != null)
            {
                renderTarget.ThrowIfDisposed();
                BoundRenderTargets.Add(renderTarget);
            }
            _renderTargets[renderTargetIndex] = renderTarget;
        }

        /// <summary>
        /// Copies what was drawn into the bound target to its texture; a target must be bound.
        /// </summary>
        public void ResolveRenderTarget(int renderTargetIndex)
        {
            CheckRenderTargetIndex(renderTargetIndex);
            if (_renderTargets[renderTargetIndex] == null)
            {
                throw new InvalidOperationException("No render target is bound at index " + renderTargetIndex + ".");
            }
            _renderTargets[renderTargetIndex].Resolve();
        }

        /// <summary>
        /// Only the call is recorded here, where XNA draws from the bound vertex buffer.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            if (VertexDeclaration == null || _vertices[0].Source == null)
            {
                throw new InvalidOperationException("A vertex declaration and a vertex buffer must be set before drawing.");
            }
            Primitives.Add(new DrawnPrimitives { Type = primitiveType, StartVertex = startVertex, PrimitiveCount = primitiveCount, Source = _vertices[0].Source });
        }

        /// <summary>
        /// This stub never reads vertexData; XNA draws the primitives from it.
        /// </summary>
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
            if (VertexDeclaration == null)
            {
                throw new InvalidOperationException("A vertex declaration must be set before drawing.");
            }
            Primitives.Add(new DrawnPrimitives { Type = primitiveType, StartVertex = vertexOffset, PrimitiveCount = primitiveCount });
        }

        private void CheckRenderTargetIndex(int renderTargetIndex)
        {
            if (renderTargetIndex < 0 || renderTargetIndex >= _capabilities.NumberSimultaneousRenderTargets)
            {
                throw new ArgumentOutOfRangeException("renderTargetIndex");
            }
        }
    }

    /// <summary>
    /// Anything made on a device: it needs one, and refuses use once disposed.
    /// </summary>
    public abstract class GraphicsResource : IDisposable
    {
        private bool _isDisposed;

        internal GraphicsResource(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
        }

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        /// <summary>
        /// This stub only sets the flag; XNA also frees the resource on the device.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
        }

        internal void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }

    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }

    public class Texture2D : Texture
    {
        private readonly int _width;
        private readonly int _height;

        internal Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : base(graphicsDevice)
        {
            _width = width;
            _height = height;
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }
    }

    public sealed class RenderTarget2D : GraphicsResource
    {
        private readonly Texture2D _texture;
        private bool _resolved;

        /// <summary>
        /// This stub ignores numberLevels and format, which XNA uses to create the surface.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice)
        {
            _texture = new Texture2D(graphicsDevice, width, height);
        }

        /// <summary>
        /// This only marks the target as resolved and copies no pixels, unlike XNA, which copies
        /// the surface into the texture.
        /// </summary>
        internal void Resolve()
        {
            _resolved = true;
        }

        /// <summary>
        /// The texture holding the last resolved contents; a target never resolved has none.
        /// </summary>
        public Texture2D GetTexture()
        {
            ThrowIfDisposed();
            if (!_resolved)
            {
                throw new InvalidOperationException("The render target has not been resolved.");
            }
            return _texture;
        }
    }

    public sealed class VertexBuffer : GraphicsResource
    {
        internal readonly byte[] Data;

        internal VertexBuffer(GraphicsDevice graphicsDevice, byte[] data)
            : base(graphicsDevice)
        {
            Data = data;
        }
    }

    /// <summary>
    /// Describes one field of a vertex; nothing here reads vertex data, so nothing is kept.
    /// </summary>
    public struct VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
        }
    }

    public sealed class VertexDeclaration : GraphicsResource
    {
        /// <summary>
        /// The elements are dropped here; XNA keeps them and returns them from GetVertexElements.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
            : base(graphicsDevice)
        {
        }
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }
    }

    /// <summary>
    /// Captures and re-applies device state; this device keeps no state to restore.
    /// </summary>
    public sealed class StateBlock : GraphicsResource
    {
        public StateBlock(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        public void Capture()
        {
            ThrowIfDisposed();
        }

        public void Apply()
        {
            ThrowIfDisposed();
        }
    }

    public sealed class EffectParameter
    {
        internal object Value;

        public void SetValue(Texture value)
        {
            Value = value;
        }

        public void SetValue(Matrix value)
        {
            Value = value;
        }
    }

    public sealed class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> _parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection(IEnumerable<string> names)
        {
            foreach (string name in names)
            {
                _parameters.Add(name, new EffectParameter());
            }
        }

        /// <summary>
        /// Null when the effect has no parameter of that name.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                _parameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }
    }

    public sealed class EffectPass
    {
        /// <summary>
        /// Begin and End do nothing in this stub; in XNA, Begin sets the pass's shaders and render
        /// states on the device.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public sealed class EffectTechnique
    {
        private readonly List<EffectPass> _passes;

        internal EffectTechnique(List<EffectPass> passes)
        {
            _passes = passes;
        }

        public IEnumerable<EffectPass> Passes
        {
            get { return _passes; }
        }
    }

    public class Effect : GraphicsResource
    {
        private readonly EffectParameterCollection _parameters;
        private readonly EffectTechnique _technique;

        internal Effect(GraphicsDevice graphicsDevice, IEnumerable<string> parameterNames, List<EffectPass> passes)
            : base(graphicsDevice)
        {
            _parameters = new EffectParameterCollection(parameterNames);
            _technique = new EffectTechnique(passes);
        }

        public EffectParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public EffectTechnique CurrentTechnique
        {
            get { return _technique; }
        }

        public void Begin()
        {
            ThrowIfDisposed();
        }

        public void End()
        {
        }
    }
}
