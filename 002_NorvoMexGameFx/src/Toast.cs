using NorvoMex.GameFx.Animation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;

namespace NorvoMex.GameFx
{
    /// <summary>
    /// Provides a queued, animating message dialog.
    /// </summary>
    public abstract class Toast : DrawableGameComponent
    {
        #region Member Types

        /// <summary>
        /// Encapsulates a message to be displayed.
        /// </summary>
        protected struct Message
        {
            /// <summary>
            /// The player index.
            /// </summary>
            public readonly PlayerIndex Player;

            /// <summary>
            /// The title of the message.
            /// </summary>
            public readonly string Title;

            /// <summary>
            /// The description of the message.
            /// </summary>
            public readonly string Description;

            /// <summary>
            /// The width of the title/description.
            /// </summary>
            public int Width;

            /// <summary>
            /// The title offset of the message to center it in the dialog.
            /// </summary>
            public int TitleOffset;

            /// <summary>
            /// The description offest of the message to center it in the dialog.
            /// </summary>
            public int DescriptionOffset;

            /// <summary>
            /// Constructs a new message.
            /// </summary>
            /// <param name="player">The player index of the player that generated this message.</param>
            /// <param name="title">Title of the message.</param>
            /// <param name="description">Description of the message.</param>
            public Message(PlayerIndex player, string title, string description)
            {
                // Width and offsets start at zero and are filled in by Update when the message is
                // dequeued. They are not known when the message is enqueued.
                Player = player;
                Title = title;
                Description = description;
                Width = TitleOffset = DescriptionOffset = 0;
            }
        }

        /// <summary>
        /// Encaspulates on a single moving element in a message animation sequence.
        /// </summary>
        protected abstract class ToastSequence : Sequence
        {
            #region Member Variables

            // Current message being displayed.
            private Message _current;

            #endregion
            #region Constructors

            /// <summary>
            /// Initializes the sequence with the specified delay (the amount of time to wait before
            /// the sequence is drawn) and length (the amount of time to continue drawing the sequence
            /// after the start delay.)
            /// </summary>
            /// <param name="delay">The delay before this sequence will be drawn.</param>
            /// <param name="length">The amount of time to draw this sequence after the delay.</param>
            protected ToastSequence(TimeSpan delay, TimeSpan length) : base(delay, length)
            {
            }

            #endregion
            #region Public Properties

            /// <summary>
            /// Gets or sets the current message.
            /// </summary>
            public Message Current
            {
                get { return _current; }
                set { _current = value; }
            }

            #endregion
            #region Override Methods

            /// <summary>
            /// Calls the overloaded draw, which accepts a message and the offset as a parameter.
            /// </summary>
            /// <param name="batch">The sprite batch used for drawing.</param>
            /// <param name="elapsed">The elapsed time since the start of the sequence.</param>
            /// <param name="offset">The starting position used to draw the element.</param>
            public sealed override void Draw(SpriteBatch batch, TimeSpan elapsed, Vector2 offset)
            {
                // Draws the message stored in Current. Toast itself always calls the four-argument
                // overload directly with its own message instead.
                Draw(batch, Current, elapsed, offset);
            }

            #endregion
            #region Public Methods

            /// <summary>
            /// Implemented by classes to draw the sequence.
            /// </summary>
            /// <param name="batch">The sprite batch used for drawing.</param>
            /// <param name="message">The message being drawn.</param>
            /// <param name="elapsed">The amount of time since the sequence begain.</param>
            /// <param name="offset">The initial value used to draw the element.</param>
            public abstract void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset);

            #endregion
        }

        /// <summary>
        /// Wrapper that encapsulates resources based on specific textures to reduce parameter overhead.
        /// </summary>
        /// <typeparam name="T">Type of resource.</typeparam>
        protected abstract class ResourceBasedSequence<T> : ToastSequence where T : struct
        {
            #region Member Variables

            /// <summary>
            /// The resources for this sequence.
            /// </summary>
            protected readonly T Resources;

            #endregion
            #region Constructors

            /// <summary>
            /// Initializes the resource based sequence.
            /// </summary>
            /// <param name="delay">The delay before this sequence will be drawn.</param>
            /// <param name="length">The amount of time to draw this sequence after the delay.</param>
            /// <param name="resources">Encapsulated resources.</param>
            protected ResourceBasedSequence(TimeSpan delay, TimeSpan length, T resources) : base(delay, length)
            {
                Resources = resources;
            }

            #endregion
        }

        /// <summary>
        /// Encapsulates a texture.
        /// </summary>
        protected struct Texture2DResources
        {
            /// <summary>
            /// The encapsulated texture.
            /// </summary>
            public readonly Texture2D Texture;

            /// <summary>
            /// Initializes the resources.
            /// </summary>
            /// <param name="texture">The texture.</param>
            public Texture2DResources(Texture2D texture)
            {
                Texture = texture;
            }
        }

        /// <summary>
        /// Encapsulates a sequence based on a 2d texture.
        /// </summary>
        protected abstract class Texture2DSequence : ResourceBasedSequence<Texture2DResources>
        {
            /// <summary>
            /// Creates a new Texture2DSequence.
            /// </summary>
            /// <param name="delay">The delay before this sequence will be drawn.</param>
            /// <param name="length">The amount of time to draw this sequence after the delay.</param>
            /// <param name="resources">Encapsulated resources.</param>
            protected Texture2DSequence(TimeSpan delay, TimeSpan length, Texture2DResources resources) : base(delay, length, resources)
            {
            }
        }

        /// <summary>
        /// Encapsulates a collection of SpriteFonts.
        /// </summary>
        protected struct SpriteFontResources
        {
            /// <summary>
            /// The font to use for the title.
            /// </summary>
            public readonly SpriteFont TitleFont;

            /// <summary>
            /// The font to use for the description.
            /// </summary>
            public readonly SpriteFont DescriptionFont;

            /// <summary>
            /// Initializes the resources.
            /// </summary>
            public SpriteFontResources(SpriteFont titleFont, SpriteFont descriptionFont)
            {
                TitleFont = titleFont;
                DescriptionFont = descriptionFont;
            }
        }

        /// <summary>
        /// Encapsulates a sequence based on a spritefont.
        /// </summary>
        protected abstract class SpriteFontSequence : ResourceBasedSequence<SpriteFontResources>
        {
            /// <summary>
            /// Creates a new SpriteFontSequence.
            /// </summary>
            /// <param name="delay">The delay before this sequence will be drawn.</param>
            /// <param name="length">The amount of time to draw this sequence after the delay.</param>
            /// <param name="resources">Encapsulated resources.</param>
            protected SpriteFontSequence(TimeSpan delay, TimeSpan length, SpriteFontResources resources) : base(delay, length, resources)
            {
            }
        }

        #endregion
        #region Member Variables

        /// <summary>
        /// Represents an "empty safezone."
        /// </summary>
        public float SafeZone = 0.1f;

        /// <summary>
        /// Holds every sequence of the animation. Subclasses fill it through the Controller
        /// property, and Update starts one run of it per message.
        /// </summary>
        private readonly Controller _controller = new Controller();

        private readonly string _textureName;
        private readonly string _titleFontName;
        private readonly string _descriptionFontName;

        // Message queue.
        private readonly Queue<Message> _messages = new Queue<Message>();

        // Manages content loaded in LoadGraphicsContent;
        private ContentManager _content;

        // The spritebatch used for drawing!
        private SpriteBatch _batch;

        // Resources!
        private Texture2D _texture;
        private SpriteFont _titleFont;
        private SpriteFont _descriptionFont;

        // Bookkeeping.
        private Message? _message;
        private SequenceEnumerator? _enumerator;

        #endregion
        #region Constructors

        /// <summary>
        /// Creates a new Toast!
        /// </summary>
        /// <param name="game">The game this component is a member of.</param>
        /// <param name="texture">Name of the texture used in this game.</param>
        /// <param name="titleFont">Name of the font used for the toast title.</param>
        /// <param name="descriptionFont">Name of the font used for the toast description.</param>
        protected Toast(Game game, string texture, string titleFont, string descriptionFont) : base(game)
        {
            _textureName = texture;
            _titleFontName = titleFont;
            _descriptionFontName = descriptionFont;
        }

        #endregion
        #region Protected Properties

        /// <summary>
        /// Gets the animation controller.
        /// </summary>
        protected Controller Controller
        {
            get { return _controller; }
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Builds resources used in the toast.
        /// </summary>
        /// <param name="textureResources">Resources based on textures.</param>
        /// <param name="spriteFontResources">Resources based on spritefonts.</param>
        protected void BuildResources(out Texture2DResources textureResources, out SpriteFontResources spriteFontResources)
        {
            // The structs capture the current texture and font references, so this must run after
            // LoadGraphicsContent has loaded them, or the sequences will hold nulls.
            textureResources = new Texture2DResources(_texture);
            spriteFontResources = new SpriteFontResources(_titleFont, _descriptionFont);
        }

        /// <summary>
        /// Implemented by classes to compute the offset used to position the dialog.
        /// </summary>
        /// <param name="message">Current message.</param>
        /// <param name="result">Offset used to position the dialog.</param>
        protected abstract void FindOffset(Message message, out Vector2 result);

        #endregion
        #region Public Methods

        /// <summary>
        /// Enqueues the specified title and description for display.
        /// </summary>
        /// <param name="title">Title of the enqueueable.</param>
        /// <param name="description">Description of the enqueueable.</param>
        public virtual void Enqueue(string title, string description)
        {
            // Messages enqueued without a player use player one, which LogoSequence draws
            // unflipped.
            Enqueue(title, description, PlayerIndex.One);
        }

        /// <summary>
        /// Enqueues the specified title and description for the specified player for display.
        /// </summary>
        /// <param name="title">Title of the enqueueable.</param>
        /// <param name="description">Description of the enqueueable.</param>
        /// <param name="player">Player index to use to display the dialog.</param>
        public virtual void Enqueue(string title, string description, PlayerIndex player)
        {
            // Messages are only queued here. Measuring and centring happen later in Update, once
            // fonts are loaded.
            Message message = new Message(player, title, description);
            _messages.Enqueue(message);
        }

        /// <summary>
        /// Called when a message is dequeued.
        /// </summary>
        public virtual void OnDequeue()
        {
        }

        #endregion
        #region Base Class Overrides

        /// <summary>
        /// Loads graphics content.
        /// </summary>
        /// <param name="loadAllContent">When set to true, all content is loaded from the disk!</param>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            base.LoadGraphicsContent(loadAllContent);

            // Create the content manager.
            if (_content == null)
            {
                _content = new ContentManager(Game.Services);
            }

            // Create the batch!
            if (_batch == null)
            {
                _batch = new SpriteBatch(GraphicsDevice);
            }

            // Load content from disk.
            if (loadAllContent)
            {
                // Content is reloaded only when all content must be reloaded. On other calls the
                // fields keep their previous references.
                _texture = _content.Load<Texture2D>(_textureName);
                _titleFont = _content.Load<SpriteFont>(_titleFontName);
                _descriptionFont = _content.Load<SpriteFont>(_descriptionFontName);
            }
        }

        /// <summary>
        /// Updates the component.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Exit early to prevent crash before resources loaded.
            if (_titleFont == null || _descriptionFont == null)
            {
                // Update can run before LoadGraphicsContent has loaded the fonts. Measuring text
                // would fail then, so queued messages simply wait.
                return;
            }

            // Only one message animates at a time. A new message is pulled only after Draw clears
            // the current one, so messages enqueued while one is showing wait their turn in order.
            if (!_message.HasValue && _messages.Count > 0)
            {
                // Pull from the queue.
                Message message = _messages.Dequeue();

                // Find the best length.
                int titleSize = (int)_titleFont.MeasureString(message.Title).X;
                // Widths are truncated to whole pixels so the offsets and background widths stay
                // integral.
                int descriptionSize = (int)_descriptionFont.MeasureString(message.Description).X;

                // Center text!
                message.Width = Math.Max(titleSize, descriptionSize);
                // A negative difference divided by -2 yields half the gap, so the shorter line is
                // pushed right to centre under the longer one. For example, a 200-pixel title and
                // a 120-pixel description give a width of 200, a title offset of 0 and a
                // description offset of 40.
                message.TitleOffset = (titleSize - message.Width) / -2;
                message.DescriptionOffset = (descriptionSize - message.Width) / -2;

                // Start!
                SequenceEnumerator enumerator;
                // Each message gets a fresh enumerator from the shared controller, so every
                // message replays the full timeline from zero.
                _controller.Start(out enumerator);
                _enumerator = enumerator;
                _message = message;

                // Call events.
                OnDequeue();
            }
        }

        /// <summary>
        /// Draws the game component.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Don't draw unless we have a message to draw.
            if (!_message.HasValue)
            {
                return;
            }

            // Get starting position.
            Vector2 offset;
            // The offset is recomputed every frame from the viewport, so the dialog follows
            // resolution changes mid-animation.
            FindOffset(_message.Value, out offset);

            // Begin drawing.
            _batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

            // Draw!
            SequenceEnumerator enumerator = _enumerator.Value;
            // SequenceEnumerator is a value type held in a nullable field, so this local copy is
            // advanced here and must be written back below, or the elapsed time would be lost each
            // frame.
            enumerator.Elapsed += gameTime.ElapsedGameTime;

            // Each sequence the enumerator yields is drawn in yield order, and with immediate sort
            // mode that order decides layering. Sequences added earlier in the controller
            // therefore sit underneath later ones.
            while (enumerator.MoveNext())
            {
                // The cast assumes every sequence added to the controller derives from
                // ToastSequence. Adding any other Sequence type would throw here.
                ToastSequence sequence = (ToastSequence)enumerator.Current;

                // Converts the time since the animation started into time since this sequence's
                // own delay, which is what each sequence's drawing expects.
                TimeSpan actual = enumerator.Elapsed - sequence.Delay;
                sequence.Draw(_batch, _message.Value, actual, offset);
            }

            // Reset and save!
            enumerator.Reset();

            // End drawing.
            _batch.End();

            // Prepare for next frame or released!
            if (enumerator.IsComplete)
            {
                // Clearing the message lets the next Update dequeue the following message. Both
                // fields are cleared together because Draw reads the enumerator whenever a message
                // is present.
                _message = null;
                _enumerator = null;
            }
            else
            {
                // Saves the advanced copy back, so the next frame continues from the accumulated
                // elapsed time.
                _enumerator = enumerator;
            }
        }

        #endregion
    }
}
