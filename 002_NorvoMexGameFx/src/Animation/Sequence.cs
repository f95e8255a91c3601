using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;

namespace NorvoMex.GameFx.Animation
{
    /// <summary>
    /// Represents a group of drawable elements in an animation with a delay for start and a
    /// length of time to draw before relinquishing control to another sequence.
    /// </summary>
    public abstract class Sequence
    {
        #region Member Variables

        private readonly TimeSpan _delay;
        private readonly TimeSpan _length;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes the sequence with the specified delay (the amount of time to wait before
        /// the sequence is drawn) and length (the amount of time to continue drawing the sequence
        /// after the start delay.)
        /// </summary>
        /// <param name="delay">The delay before this sequence will be drawn.</param>
        /// <param name="length">The amount of time to draw this sequence after the delay.</param>
        public Sequence(TimeSpan delay, TimeSpan length)
        {
            _delay = delay;
            _length = length;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the amount of time to wait before drawing this sequence.
        /// </summary>
        public TimeSpan Delay
        {
            get { return _delay; }
        }

        /// <summary>
        /// Gets the length of time to draw the sequence.
        /// </summary>
        public TimeSpan Length
        {
            get { return _length; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Draws the sequence.
        /// </summary>
        /// <param name="batch">The spritebatch used for drawing.</param>
        /// <param name="elapsed">The amount of time elapsed since the sequence started drawn (should be relative to _delay.)</param>
        /// <param name="offset">The offset position, which is generally used to center the dialog.</param>
        public abstract void Draw(SpriteBatch batch, TimeSpan elapsed, Vector2 offset);

        /// <summary>
        /// Located the keyframes of the sequence.
        /// </summary>
        /// <param name="delay">Amount of time to wait before seqeunce is drawn.</param>
        /// <param name="length">Amount of time to draw the sequence.</param>
        public void FindKeyFrames(out TimeSpan delay, out TimeSpan length)
        {
            // Returns the same values as the Delay and Length properties, grouped into a single
            // call.
            delay = _delay;
            length = _length;
        }

        #endregion
    }
}
