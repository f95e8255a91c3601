// A stand-in for XNA Framework 2.0: sprite batches and fonts. Nothing is rasterised; each sprite
// and string drawn is checked and kept in the device's record of the frame.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
    }

    public enum SpriteSortMode
    {
        Deferred,
        Immediate,
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2,
    }

    /// <summary>
    /// One sprite: Destination is set for rectangle draws, Position and Scale for position draws.
    /// </summary>
    internal struct DrawnSprite
    {
        public Texture2D Texture;
        public Vector2 Position;
        public Rectangle? Destination;
        public Rectangle? Source;
        public Color Color;
        public Vector2 Origin;
        public float Scale;
        public SpriteEffects Effects;
    }

    internal struct DrawnString
    {
        public SpriteFont Font;
        public string Text;
        public Vector2 Position;
        public Color Color;
    }

    /// <summary>
    /// A font with a fixed advance per character and a fixed line spacing.
    /// </summary>
    public sealed class SpriteFont
    {
        private readonly int _advance;
        private readonly int _lineSpacing;

        internal SpriteFont(int advance, int lineSpacing)
        {
            _advance = advance;
            _lineSpacing = lineSpacing;
        }

        /// <summary>
        /// Width here is the longest line's character count times a fixed advance, and height is
        /// the line count times the spacing; XNA measures each glyph and its kerning instead.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            int widest = 0;
            string[] lines = text.Split('\n');
            foreach (string line in lines)
            {
                widest = Math.Max(widest, line.TrimEnd('\r').Length);
            }
            return new Vector2(widest * _advance, lines.Length * _lineSpacing);
        }
    }

    public class SpriteBatch : GraphicsResource
    {
        private readonly GraphicsDevice _device;
        private bool _begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            _device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        /// <summary>
        /// All three modes are ignored here, and each draw is recorded as soon as it is made. XNA
        /// applies the blend mode, and in Deferred mode it draws only at End.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            ThrowIfDisposed();
            if (_begun)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            _begun = true;
        }

        public void End()
        {
            if (!_begun)
            {
                throw new InvalidOperationException("Begin must be called before End.");
            }
            _begun = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Add(texture, position, null, null, color, Vector2.Zero, 1f, SpriteEffects.None);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Add(texture, position, null, sourceRectangle, color, Vector2.Zero, 1f, SpriteEffects.None);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Add(texture, Vector2.Zero, destinationRectangle, null, color, Vector2.Zero, 1f, SpriteEffects.None);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Add(texture, Vector2.Zero, destinationRectangle, sourceRectangle, color, Vector2.Zero, 1f, SpriteEffects.None);
        }

        /// <summary>
        /// This stub drops rotation and layerDepth; XNA uses both.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Add(texture, position, null, sourceRectangle, color, origin, scale, effects);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            CheckBegun();
            if (spriteFont == null)
            {
                throw new ArgumentNullException("spriteFont");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            _device.Strings.Add(new DrawnString { Font = spriteFont, Text = text, Position = position, Color = color });
        }

        private void Add(Texture2D texture, Vector2 position, Rectangle? destination, Rectangle? source, Color color, Vector2 origin, float scale, SpriteEffects effects)
        {
            CheckBegun();
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            texture.ThrowIfDisposed();
            _device.Sprites.Add(new DrawnSprite { Texture = texture, Position = position, Destination = destination, Source = source, Color = color, Origin = origin, Scale = scale, Effects = effects });
        }

        private void CheckBegun()
        {
            if (!_begun)
            {
                throw new InvalidOperationException("Begin must be called before drawing.");
            }
        }
    }
}
